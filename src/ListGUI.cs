/*
 * Abstract contract for list screens: setup, table update, background assets, row clearing.
 */
using UnityEngine;
using TMPro;

public abstract class ListGUI : MonoBehaviour
{
    protected abstract void Setup(Club club = null);

    protected abstract void UpdateTable();

    protected abstract void ManageBackgroundAssets();
    protected abstract void ClearRows();
}
