/*
 * Builds a grid of simulation cells with matching heat map sprites, sorts the cells into position
 * groups, and tracks which cells fall inside each kicker's polygon. Awake disables the main canvas
 * groups and creates width by height cells row by row into Cells. It pairs each cell with a heat
 * map sprite and an action counter of zero; OnDestroy enables the canvas groups again. Start
 * allocates CellsPerPosition and then runs SetCellGroups, which also gives every cell its two
 * per-team tackle dictionaries. UpdateGridCells relies on those dictionaries and on MEP, so Awake
 * and Start must run before it.
 */
using System;
using System.Collections.Generic;
using Enums;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GridScript : MonoBehaviour
    {
        /// <summary>
        /// Grid size in cells; Awake allocates height * width cells once, so changing these after
        /// Awake does not resize Cells.
        /// </summary>
        public int width = 6;
        public int height = 6;

        public GridCell GridcellPrefab;
        public GameObject UICellPrefab;
        public Text CellLabelPrefab;

        public GameObject CenterPrefab;
        public GameObject polygon;
        /// <summary>
        /// Seventeen lists indexed by a fixed slot per position group and filled by SetCellGroups;
        /// created in Start, so this is null until then.
        /// </summary>
        public List<GridCell>[] CellsPerPosition;

        /// <summary>
        /// Both dictionaries match cells with GridCell.EqualityComparer and hold one entry per cell
        /// created in Awake.
        /// </summary>
        public Dictionary<GridCell, SpriteRenderer> GridCellToHeatMapCell; 
        public Dictionary<GridCell, int> GridCellActionCounter; 
        private Transform parent;

        public Canvas gridCanvas;

        /// <summary>
        /// The cell at grid column x and row y sits at index y * width + x.
        /// </summary>
        public GridCell[] Cells;

        /// <summary>
        /// Read in UpdateGridCells to tell whether a kicker's team is the home team.
        /// </summary>
        private MatchEngineProcessor MEP;

        private void Awake()
        {
            var timer = new StopWatchHelper();
            timer.StartStopwatch();
            // Disabled before any cell is created; the groups stay off until OnDestroy, also when
            // the canvas check below throws.
            DeactivateCanvasGroups();
            MEP = SMUtils.Select<MatchEngineProcessor>().Owner;
            GridCellToHeatMapCell =
                new Dictionary<GridCell, SpriteRenderer>(new GridCell.EqualityComparer());
            GridCellActionCounter = new Dictionary<GridCell, int>(new GridCell.EqualityComparer());
            Cells = new GridCell[height * width];

            // Heat map sprites are parented under the live feed GUI's heat map transform, not
            // under this grid.
            parent = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.HeatMap.transform;

            if (gridCanvas == null)
            {
                throw new Exception("NO GRIDCANVAS SET!!");
            }
            
            var i = 0;
            // Row-major order: with the default 6 by 6 grid, i runs 0 to 35 and the cell at x 2, y
            // 1 lands at index 8.
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    CreateCell(x, y, i++);
                }
            }
            // Applied after every sprite is placed, so the sprites keep their layout but their
            // offsets along the heat map's local axes shrink to 31% in x and 28% in y.
            parent.localScale = new Vector3(.31f, .28f, 1f);
            Debug.Log(timer.EndStopwatch("GridScript Awake Duration: "));
        }
        
        private void ActivateCanvasGroups()
        {
            Debug.Log("Gridscript: Activating MainCanvas and MainCanvasAnchor CanvasGroups after Gridscript is done.");
            GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>().enabled = true;
            GUIManager.Instance.RefLib.MainCanvasAnchor.GetComponent<CanvasGroup>().enabled = true;
        }

        private void DeactivateCanvasGroups()
        {
            Debug.Log("Gridscript: Deactivating MainCanvas and MainCanvasAnchor CanvasGroups for Performance");
            GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>().enabled = false;
            GUIManager.Instance.RefLib.MainCanvasAnchor.GetComponent<CanvasGroup>().enabled = false;
        }


        /// <summary>
        /// Even-odd ray test in x and y only; z is ignored. Each edge that the horizontal line
        /// through the point crosses to the right of the point flips the result. Example: square
        /// (0,0), (2,0), (2,2), (0,2) and point (1,1): only the edge from (2,0) to (2,2) crosses at
        /// x 2, which is greater than 1, so one flip gives true. Fewer than three vertices return
        /// false.
        /// </summary>
        private bool PointInPolygon(Vector3 point, Vector3[] polygonPoints)
        {
            if (polygonPoints.Length < 3)
            {
                return false;
            }

            // The previous vertex starts as the last one, so the first edge runs from the last
            // vertex back to the first and closes the polygon.
            var j = polygonPoints.Length - 1;
            var oddNodes = false;
            float x = point.x;
            float y = point.y;
            var point_j = polygonPoints[j];
            float point_j_x, point_j_y;
            var point_j_x1 = point_j.x;
            var point_j_y1 = point_j.y;
            for (var i = 0; i < polygonPoints.Length; i++)
            {
                point_j_x = point_j_x1;
                point_j_y = point_j_y1;
                var point_i = polygonPoints[i];
                var point_i_x = point_i.x;
                var point_i_y = point_i.y;
                point_j_x1 = point_i_x;
                point_j_y1 = point_i_y;
                // The && short-circuits, so the division only runs when the two vertex y values
                // lie on opposite sides of y, which keeps the divisor non-zero; a vertex exactly
                // at y counts as below.
                oddNodes ^=
                    (((point_i_y > y) != (point_j_y > y)) &&
                        (x < (point_j_x - point_i_x) * (y - point_i_y) / (point_j_y - point_i_y) + point_i_x));
            }

            return oddNodes; 
        }
       
        private void PointInPolygonWN(Vector2 point, Vector2[] points, int n)
        {
        }

        /// <summary>
        /// Places the cell at local (2x, 2y, -1) under this transform, so neighbouring cells are 2
        /// units apart; x 3, y 1 gives (6, 2, -1).
        /// </summary>
        private void CreateCell(int x, int y, int i)
        {
            
            Vector3 position;
            position.x = x * 2;
            position.z = -1;
            position.y = y * 2;

            var cell = Cells[i] = Instantiate(GridcellPrefab, transform);
            cell.transform.localPosition = position;

            // The sprite lives under the heat map but takes the cell's world position, so it
            // overlays the cell until Awake rescales the heat map.
            var cellUI = Instantiate(UICellPrefab, parent)
                .GetComponent<SpriteRenderer>();
            cellUI.transform.position = cell.transform.position;
            // Add throws if the comparer already finds an equal cell in the dictionary.
            GridCellToHeatMapCell.Add(cell, cellUI);
            GridCellActionCounter.Add(cell, 0);
            // Cells start inactive; their transforms still give the positions that SetCellGroups
            // and UpdateGridCells read.
            cell.gameObject.SetActive(false);
        }

        private void Start()
        {
            var timer = new StopWatchHelper();
            timer.StartStopwatch();
            // SetCellGroups fills slots 1, 2, 3, 4, 6, 8, 9, 10, 12, 14, 15 and 16; slots 0, 5, 7,
            // 11 and 13 stay empty.
            CellsPerPosition = new List<GridCell>[17];
            for (var i = 0; i < CellsPerPosition.Length; i++)
            {
                CellsPerPosition[i] = new List<GridCell>();
            }

            // Must follow the allocation above, since SetCellGroups adds into these lists.
            SetCellGroups();
            Debug.Log(timer.EndStopwatch("GridScript Start Duration: "));
        }

        /// <summary>
        /// Both helpers write only when the value differs; in Unity, reading renderer.material
        /// gives the renderer its own material instance.
        /// </summary>
        private void SetMaterial(Renderer renderer, Material material)
        {
            if (renderer.material != material)
                renderer.material = material;
        }

        private void Colorize(Renderer renderer, Color col)
        {
            if (renderer.material.GetColor("_Color") != col)
                renderer.material.SetColor("_Color", col);
        }

        /// <summary>
        /// Bands cells by local y into three rows (above 44, above 12, the rest) and each row by
        /// local x thresholds, then sets CellGroup and adds the cell to its slot. The lists are not
        /// cleared, so a second call adds every cell again; tackle dictionaries are created only
        /// when missing, so their entries survive. With the default 6 by 6 grid, local positions
        /// run from 0 to 10, so every cell takes the last row as RB in slot 4.
        /// </summary>
        public void SetCellGroups()
        {
            foreach (var cell in Cells)
            {
                if (cell.KickerListForTackles == null)
                { 
                    // Slot 0 (home) keys kickers by default equality, slot 1 (away) by
                    // MatchKickerCache.EqualityComparer; UpdateGridCells chooses the slot by team.
                    cell.KickerListForTackles = new[]
                    {
                        new Dictionary<MatchKickerCache, List<GridCell>>(),
                        new Dictionary<MatchKickerCache, List<GridCell>>(new MatchKickerCache.EqualityComparer())
                    };
                }
                
                if (cell.transform.localPosition.y > 44)
                {
                    if (cell.transform.localPosition.x <= 32)
                    {
                        cell.CellGroup = Kicker.NewPositions.LB;
                        CellsPerPosition[2].Add(cell);
                    }
                    else if (cell.transform.localPosition.x <= 65)
                    {
                        cell.CellGroup = Kicker.NewPositions.LM;
                        CellsPerPosition[8].Add(cell);
                    }
                    else
                    {
                        cell.CellGroup = Kicker.NewPositions.LW;
                        CellsPerPosition[14].Add(cell);
                    }
                }
                else if (cell.transform.localPosition.y > 12)
                {
                    // This if is not chained to the one below, so a cell with x at most 14 goes
                    // into slot 1 as GK, then also matches x at most 30; it ends with CellGroup CB
                    // and sits in both slots 1 and 3.
                    if (cell.transform.localPosition.x <= 14)
                    {
                        cell.CellGroup = Kicker.NewPositions.GK;
                        CellsPerPosition[1].Add(cell);
                    }

                    if (cell.transform.localPosition.x <= 30)
                    {
                        cell.CellGroup = Kicker.NewPositions.CB;
                        CellsPerPosition[3].Add(cell);
                    }
                    else if (cell.transform.localPosition.x <= 46)
                    {
                        cell.CellGroup = Kicker.NewPositions.CDM;
                        CellsPerPosition[6].Add(cell);
                    }
                    else if (cell.transform.localPosition.x <= 62)
                    {
                        cell.CellGroup = Kicker.NewPositions.CM;
                        CellsPerPosition[9].Add(cell);
                    }
                    else if (cell.transform.localPosition.x <= 78)
                    {
                        cell.CellGroup = Kicker.NewPositions.CAM;
                        CellsPerPosition[12].Add(cell);
                    }
                    else
                    {
                        cell.CellGroup = Kicker.NewPositions.CF;
                        CellsPerPosition[15].Add(cell);
                    }
                }
                else
                {
                    if (cell.transform.localPosition.x <= 32)
                    {
                        cell.CellGroup = Kicker.NewPositions.RB;
                        CellsPerPosition[4].Add(cell);
                    }
                    else if (cell.transform.localPosition.x <= 65)
                    {
                        cell.CellGroup = Kicker.NewPositions.RM;
                        CellsPerPosition[10].Add(cell);
                    }
                    else
                    {
                        cell.CellGroup = Kicker.NewPositions.RW;
                        CellsPerPosition[16].Add(cell);
                    }
                }
            }

            Debug.Log("Fertig");
        }
        
        /// <summary>
        /// For each cell, removes the kicker when the cell's world position lies outside the
        /// polygon's bounding box or outside the polygon, and adds it when inside. This keeps the
        /// cell's tackle dictionary and the kicker's KickerCells in step. A null Poly only logs and
        /// returns.
        /// </summary>
        public void UpdateGridCells(KickerInMatch targetKicker, PolygonGenerator Poly)
        {
            if (Poly == null)
            {
                Debug.Log("Poly null");
                return;
            }
            
            // 0 for the home team and 1 for any other team; selects which of each cell's two
            // tackle dictionaries is updated.
            var kickerTeamLoc = targetKicker.MatchKicker.MatchTeam == MEP.LiveMatchDataHandler.Home ? 0 : 1;

            foreach (var cell in Cells)
            {
                // The first and last sorted points are read as the lowest and highest values.
                if (Poly.YSortedPoints.Length != 0 && Poly.XSortedPoints.Length != 0)
                {
                    // The bounding box test rejects far cells cheaply before PointInPolygon; a
                    // point exactly on the box edge still goes on to the full test.
                    var cellLocation = cell.transform.position;
                    if (cellLocation.y > Poly.YSortedPoints[Poly.YSortedPoints.Length - 1].y || cellLocation.y < Poly.YSortedPoints[0].y ||
                        cellLocation.x > Poly.XSortedPoints[Poly.XSortedPoints.Length - 1].x || cellLocation.x < Poly.XSortedPoints[0].x)
                    {
                        cell.KickerListForTackles[kickerTeamLoc].Remove(targetKicker.MatchKicker);
                        targetKicker.MatchKicker.KickerCells.Remove(cell);
                    }
                    else if (PointInPolygon(cell.transform.position, Poly.Points))
                    {
                        // Adding only when absent leaves a kicker that is already inside
                        // untouched, so neither collection gets a duplicate.
                        if (!cell.KickerListForTackles[kickerTeamLoc].ContainsKey(targetKicker.MatchKicker))
                        {
                            // A newly added kicker gets an empty cell list as its value, and the
                            // cell is recorded on the kicker with a null value.
                            cell.KickerListForTackles[kickerTeamLoc].Add(targetKicker.MatchKicker,
                                new List<GridCell>());
                            targetKicker.MatchKicker.KickerCells.Add(cell, null);
                        }
                    }
                    else
                    {
                        // Inside the bounding box but outside the polygon; Remove on an absent
                        // kicker leaves the dictionary unchanged.
                        cell.KickerListForTackles[kickerTeamLoc].Remove(targetKicker.MatchKicker);
                        targetKicker.MatchKicker.KickerCells.Remove(cell);
                    }
                }
            }
        }

        /// <summary>
        /// Restores the canvas groups that Awake disabled first.
        /// </summary>
        private void OnDestroy()
        {
            ActivateCanvasGroups();
        }
    }
