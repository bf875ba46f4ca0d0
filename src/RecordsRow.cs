/*
 * References the cells of one records table row, from rank and club through the title columns and
 * points to the crest.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RecordsRow : MonoBehaviour
{
    public CellComponentText ranking;
    public CellComponentText club;
    public CellComponentText natChamp;
    public CellComponentText cupWinner;
    public CellComponentText winCL;
    public CellComponentText winEL;
    public CellComponentText winUECL;
    public CellComponentText points;
    public CellComponentImage ClubCrest;
}
