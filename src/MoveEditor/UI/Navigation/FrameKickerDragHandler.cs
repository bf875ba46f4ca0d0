/*
 * Handles dragging a kicker token that sits in either the field panel or the bench panel. Starting
 * a drag registers the token with the manager and turns off raycasting on all kickers so the drop
 * zones underneath get pointer events. On the field, dragging draws a run path from StartPosition
 * to the pointer without moving the token; from the bench, the token follows the pointer. Ending
 * the drag acts on HoveredDropZone: a bench drop moves the kicker to the bench and reassigns the
 * pass roles, and a field drop places a bench kicker at the drop point. Raycasting is then
 * restored and the move is saved.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MoveEditor.UI.Navigation
{
    public class FrameKickerDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        private Transform fieldPanel;
        [SerializeField]
        private Transform benchPanel;
        [SerializeField]
        private MoveEditorManager moveEditorManager;
        [SerializeField]
        private FrameKickerGUIData kicker;

        /// <summary>
        /// Set while the token is being dragged.
        /// </summary>
        public bool IsDragged = false;
        public DropZoneMoveEditor HoveredDropZone;
        /// <summary>
        /// The origin of the run path, set at Start and when a bench kicker is dropped onto the
        /// field.
        /// </summary>
        public Vector3 StartPosition;
        public Vector3 CurrentPosition;
        /// <summary>
        /// The last drop point, or StartPosition when a drop lands on neither panel.
        /// </summary>
        public Vector3 DropPosition;


        public void OnBeginDrag(PointerEventData eventData)
        {
            CurrentPosition = this.transform.position;
            // The ball-controlling and pass-receiving kickers are marked selected during the drag
            // and unmarked in OnEndDrag.
            if (moveEditorManager.BallControllingKicker == this.kicker || moveEditorManager.PassReceivingKicker == this.kicker)
            {
                kicker.IsSelected = true;
            }
            IsDragged = true;
            moveEditorManager.CurrentDraggedKicker = this;
            // With every kicker ignoring raycasts, pointer-enter events reach the drop zones
            // beneath the dragged token.
            moveEditorManager.SetRaycastTargetsOfAllKicker(false);

            // The hovered zone starts as the panel the token is already in, so a drop made without
            // entering another zone is treated as a drop on that panel.
            if (this.transform.parent == fieldPanel)
            {
                HoveredDropZone = fieldPanel.GetComponent<DropZoneMoveEditor>();
            }
            else if (this.transform.parent == benchPanel)
            {
                HoveredDropZone = benchPanel.GetComponent<DropZoneMoveEditor>();
                kicker.ShowBackground(false);
            }
            else
            {
                throw new Exception("Kicker is outside of Field or Bench");
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            // The z of 100 places the point 100 units in front of the camera.
            CurrentPosition = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100));
            if (this.transform.parent == fieldPanel)
            {
                kicker.RunPath.SetActive(true);
                UpdateRunPathVisualization(CurrentPosition);
            }
            else
            {
                this.transform.position = CurrentPosition;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            IsDragged = false;
            // Count > 1 keeps at least one kicker on the field. With only one left, a drop on the
            // bench falls through to the else branch, which resets DropPosition and hides the run
            // path.
            if (HoveredDropZone.transform == benchPanel && moveEditorManager.FieldKickers.Count > 1)
            {
                this.transform.SetParent(benchPanel);
                kicker.ShowBackground(true);
                kicker.RunPath.SetActive(false);
                if (!moveEditorManager.BenchKickers.Contains(kicker))
                {
                    moveEditorManager.BenchKickers.Add(kicker);
                }
                moveEditorManager.FieldKickers.Remove(kicker);
                if (moveEditorManager.BallControllingKicker == this.kicker)
                {
                    moveEditorManager.BallControllingKicker.PassPath.SetActive(false);
                    // The field still has a kicker at index 0, because it held more than one
                    // before this removal.
                    moveEditorManager.SetBallControllingKicker(moveEditorManager.FieldKickers[0]);
                    moveEditorManager.PassReceivingKicker = null;
                    moveEditorManager.UpdatePassVisualization();
                }
                else if (moveEditorManager.PassReceivingKicker == this.kicker)
                {
                    // When the receiver leaves the field, the controller's pass line is hidden and
                    // no receiver remains.
                    moveEditorManager.BallControllingKicker.PassPath.SetActive(false);
                    moveEditorManager.PassReceivingKicker = null;
                    moveEditorManager.UpdatePassVisualization();
                }
            }
            else if (HoveredDropZone.transform == fieldPanel)
            {
                DropPosition = GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100));
                // A field kicker dropped on the field keeps its StartPosition, so its run path
                // stays drawn to the drop point. A bench kicker is moved onto the field and its
                // run starts where it was dropped.
                if (this.transform.parent != fieldPanel)
                {
                    this.transform.SetParent(fieldPanel);
                    moveEditorManager.FieldKickers.Add(kicker);
                    moveEditorManager.BenchKickers.Remove(kicker);
                    StartPosition = DropPosition;
                    // Rebuilds the bench layout at once so the remaining tokens close the gap.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(benchPanel.GetComponent<RectTransform>());
                }
            }
            else
            {
                DropPosition = StartPosition;
                kicker.RunPath.SetActive(false);
            }
            if (moveEditorManager.BallControllingKicker == this.kicker || moveEditorManager.PassReceivingKicker == this.kicker)
            {
                kicker.IsSelected = false;
            }
            moveEditorManager.CurrentDraggedKicker = null;
            moveEditorManager.SetRaycastTargetsOfAllKicker(true);
            // The move is saved at the end of every drag, whether or not anything changed.
            moveEditorManager.FrameControl.SaveMove();
        }

        public bool IsOnBench()
        {
            return this.transform.parent == benchPanel;
        }

        #region Unity Messages

        /// <summary>
        /// The token's starting position becomes its start, current and drop position.
        /// </summary>
        public void Start()
        {
            StartPosition = this.transform.position;
            CurrentPosition = StartPosition;
            DropPosition = StartPosition;
        }

        public void UpdateRunPathVisualization(Vector3 currentPosition)
        {
            // Vector2.Distance ignores z, and the fixed factor 18.5 turns the distance into the
            // path's width. For example, a distance of 2 gives a 37 × 10 rectangle.
            float length = Vector2.Distance(StartPosition, currentPosition) * 18.5f;
            kicker.RunPath.GetComponent<RectTransform>().sizeDelta = new Vector2(length, 10f);

            Vector2 direction = currentPosition - StartPosition;
            // Atan2 gives the angle from the +x axis, so a direction of (0,1) rotates the path by
            // 90 degrees.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            kicker.RunPath.transform.rotation = Quaternion.Euler(0, 0, angle);
            UpdateMask(Mathf.RoundToInt(length), direction);
        }

        public void Update()
        {
            // The run path is hidden for every frame in which the kicker is moving.
            if (kicker.IsMoving)
            {
                kicker.RunPath.SetActive(false);
            }
        }

        public void UpdateMask(int length, Vector2 direction)
        {
        }

        #endregion
    }
}
