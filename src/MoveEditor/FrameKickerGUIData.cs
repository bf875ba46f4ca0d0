/*
 * Provides the on-pitch UI for one kicker in the move editor. It turns clicks and hovers into pass
 * setup on the shared MoveEditorManager, and keeps the kicker's run start and end positions in a
 * drag handler. Clicking the ball-controlling kicker selects it, and clicking another kicker while
 * it is selected makes that kicker the pass receiver. Each click then saves the current frame
 * through FrameControl.SaveMove. Hovering tints the controller's pass arrow as a preview, and
 * StartMoving animates the kicker from the drag start to the drop position during playback.
 */
using static Kicker;
using MoveEditor.UI.Navigation;
using TMPro;
using DorlaRen.UI.Animations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MoveEditor
{
	public class FrameKickerGUIData : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
	{
		[SerializeField] private MoveEditorManager moveEditorManager;

		public GameObject PassPath;

		public GameObject RunPath;

		public CanvasGroup RaycastTarget;

		public RectTransform BallAnchor;

		public NewPositions Position;

		public RectMask2D StretchMask;

		public Color PassArrowColor;

		public Color DefaultArrowColor;

		public Color ShotColor;

		[SerializeField] private FrameKickerDragHandler dragger;

		[SerializeField] private MoveTo mover;

		[SerializeField] private Image benchBackground;

		[SerializeField] private Image nameBackGround;

		[SerializeField]
		public TextMeshProUGUI KickerName;

		[SerializeField]
		public TextMeshProUGUI BenchKickerName;

		[SerializeField]
		private TextMeshProUGUI positionText;

		[SerializeField] private Image PassPathImage;

		/// <summary>
		/// Set on the ball controller when clicked; clicks and hovers on other kickers act only
		/// while it is true, and it clears once a receiver is chosen.
		/// </summary>
		public bool IsSelected;

		public bool IsMoving;

		public void StartMoving()
        {
			mover.SetFirstPosition(GetStartPosition());
			mover.SetSecondPosition(GetEndPosition());
			mover.StartBlendInAnimation(false);
			IsMoving = true;
		}

		public void StopMoving()
        {
			mover.StopAnimation();
			IsMoving = false;
        }

		public void OnPointerClick(PointerEventData eventData)
		{
			// A plain click on the controller, not the end of a drag, cancels any pass by setting
			// PassPosition to the controller's own position, which playback treats as no pass.
			if(moveEditorManager.BallControllingKicker == this)
            {
				IsSelected = true;
				if (!dragger.IsDragged)
                {
					moveEditorManager.PassReceivingKicker = null;
					moveEditorManager.PassPosition = moveEditorManager.BallControllingKicker.transform.position;
					moveEditorManager.BallControllingKicker.PassPathImage.color = DefaultArrowColor;
				}
				PassPath.SetActive(true);
            }
			else if(moveEditorManager.BallControllingKicker != this && moveEditorManager.BallControllingKicker != null && moveEditorManager.BallControllingKicker.IsSelected)
            {
				moveEditorManager.PassReceivingKicker = this;
				moveEditorManager.PassPosition = transform.position;
				moveEditorManager.BallControllingKicker.IsSelected = false;
				moveEditorManager.UpdatePassVisualization();
			}
			// Saves on every click, including ones that change nothing, so the pass choice lands
			// in the current frame.
			moveEditorManager.FrameControl.SaveMove();
		}

		void Start()
        {	
			SetPositionText();
			// The bench label is the first space-separated word of the full name.
			BenchKickerName.text = KickerName.text.Split(' ')[0];
		}

		void Update()
		{
		}

		public void SetPassColor(Color color)
        {
			// Always recolors the ball controller's arrow, whichever kicker calls it.
			moveEditorManager.BallControllingKicker.PassPathImage.color = color;
        }

		public void OnPointerEnter(PointerEventData eventData)
		{
			if (moveEditorManager.BallControllingKicker != this && moveEditorManager.BallControllingKicker != null && moveEditorManager.BallControllingKicker.IsSelected)
			{
				
				SetPassColor(PassArrowColor);
			}
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			// The colour is kept when this kicker is the chosen receiver, so the arrow stays in
			// pass colour after the pointer leaves.
			if (moveEditorManager.BallControllingKicker != this && moveEditorManager.PassReceivingKicker != this && moveEditorManager.BallControllingKicker != null && moveEditorManager.BallControllingKicker.IsSelected)
			{
				SetPassColor(DefaultArrowColor);
			}
		}

		public Vector3 GetStartPosition()
		{
			return dragger.StartPosition;
		}

		public Vector3 GetEndPosition()
		{
			return dragger.DropPosition;
		}

		/// <summary>
		/// Moves the kicker itself as well, while SetEndPosition only updates drag state and the
		/// run path, so the kicker stays at its start with the path drawn to its end.
		/// </summary>
		public void SetStartPosition(Vector3 newPosition)
		{
			dragger.StartPosition = newPosition;
			transform.position = newPosition;
			dragger.UpdateRunPathVisualization(newPosition);
		}

		public void SetEndPosition(Vector3 newPosition)
		{
			dragger.DropPosition = newPosition;
			dragger.CurrentPosition = newPosition;
			dragger.UpdateRunPathVisualization(newPosition);
		}

		public void ShowBackground(bool on)
		{
			benchBackground.gameObject.SetActive(on);
			// The name background only follows the bench background when the name or that
			// background is already visible; the name itself is hidden whenever the bench
			// background shows.
			if(KickerName.transform.parent.gameObject.activeInHierarchy || nameBackGround.gameObject.activeInHierarchy)
            {
				nameBackGround.gameObject.SetActive(on);
            }
			KickerName.transform.parent.gameObject.SetActive(!on);
		}

		public void ShowName(bool on)
        {
			// The name background is shown only while the kicker is on the bench.
			if (dragger.IsOnBench())
			{
				nameBackGround.gameObject.SetActive(on);
			}
			KickerName.transform.parent.gameObject.SetActive(on);
		}

		public void SetPositionText()
        {
			positionText.text = SettingsService.GetLocalizedToken(Position.GetLocalizationKey());
        }
	}
}
