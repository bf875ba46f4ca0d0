/*
 * Shows the next opponent's lineup. Start fetches the opposing club, draws a random
 * play-style-based lineup for it, and spawns a kicker object through LineUpGUI for every field
 * slot, bench slot and the goalkeeper. Awake deactivates the object, so Start is deferred until
 * something activates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyLineUpGUI : MonoBehaviour
{
    [SerializeField] private FieldLibrary enemyFieldLib;
    [SerializeField] private LineUpGUI lineUpGUI;
    [SerializeField] private GameObject Bench;

    LineUp enemyLineUp;
    Club enemyClub;

    GameObject creatingObject;
    List<GameObject> enemyKickerNumbers = new List<GameObject>();

    void Start()
    {
        enemyClub = GameManager.Instance.NextMatchHelper.GetOpponent();
        enemyLineUp = Utils.KIHelper.GetRandomPlayStyleBasedLineUp(enemyClub);
        spawnKickerGlyphs(enemyLineUp);
    }

    void spawnKickerGlyphs(LineUp enemyLineUp)
    {
        // GetAllLists includes the bench list, which is skipped here and laid out separately
        // below.
        foreach (List<KeyValuePair<Kicker, Vector2>> lin in enemyLineUp.GetAllLists())
        {
            if (lin != enemyLineUp.Bench)
            {
                foreach (KeyValuePair<Kicker, Vector2> kic in lin)
                {
                    // Each list is mapped to its position and then, via the FieldLibrary, to that
                    // position's panel, which becomes the parent.
                    createEnemyKicker(kic.Key, kic.Value, enemyFieldLib.GameObjectOfPosition[enemyLineUp.ListToPosition[lin]]);
                }
            }
        }

        for (int i = 0; i < enemyLineUp.Bench.Count; i++)
        {
            // Bench entry i goes under the i-th child of Bench, so Bench needs at least as many
            // children as the lineup has bench slots, or GetChild throws.
            createEnemyKicker(enemyLineUp.Bench[i].Key, enemyLineUp.Bench[i].Value, Bench.transform.GetChild(i).gameObject);
        }

        createEnemyKicker(enemyLineUp.Goalkeeper.Key, enemyLineUp.Goalkeeper.Value, enemyFieldLib.keeperPanel);
    }

    void createEnemyKicker(Kicker kicker, Vector2 coords, GameObject parent)
    {
        creatingObject = lineUpGUI.CreateKickerOnField(kicker, parent, null, coords.x, coords.y);
        creatingObject.SetActive(true);
        // Local position is set again from the lineup coordinates after creation, relative to the
        // new parent panel.
        creatingObject.transform.localPosition = new Vector3(coords.x, coords.y, 0);
    }

    void Update()
    {

    }

    void Awake()
    {
        this.gameObject.SetActive(false);
    }
}
