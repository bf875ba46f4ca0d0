/*
 * Drives a frame-by-frame move timeline from a slider. Each slider change saves the scene into the
 * frame being left, builds or updates the target frame, and loads it back through the
 * MoveEditorManager. Move.Situations holds the frames by slider index, and later slots stay null
 * until they are first reached. lastSelectedFrame tracks the frame on screen and frameCount tracks
 * how many slots are filled. Playback runs as a coroutine that animates kickers and ball for each
 * frame, steps the slider every 1.5 seconds, and then returns to the frame it started from.
 */
using static MoveEditor.MoveEditorSerializer;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using DorlaRen.UI.Animations;

namespace MoveEditor
{
	public class FrameControl : MonoBehaviour
	{
		public Slider FrameSlider;
		public RectTransform SliderRectTransform;
		public List<Text> SliderLabels;
		public HorizontalLayoutGroup layoutGroup;
		public Button NextFrameButton;
		public Button PlayFramesButton;
		public Button PreviousFrameButton;
		public Move Move;
		public MoveEditorManager moveEditorManager;
		[SerializeField] private Sprite PlaySprite;
		[SerializeField] private Sprite StopSprite;
		[SerializeField] private MoveTo BallMover;
		[SerializeField] private Image PlayButtonImage;
		/// <summary>
		/// Set by GetFrameCount when a move is loaded, and raised by GoToNextFrame when it stores a
		/// new frame; it bounds forward moves and the playback loop.
		/// </summary>
		private int frameCount;
		/// <summary>
		/// Index of the frame currently loaded; OnValueChange reads it as the frame to save before
		/// it is overwritten with the new slider value.
		/// </summary>
		private int lastSelectedFrame;
		private bool isPlaying = false;
		private Coroutine movePlayer;
		/// <summary>
		/// Slider value when playback began; both stopping and finishing playback return the slider
		/// here.
		/// </summary>
		private int startFrame;

		/// <summary>
		/// Acts as a toggle for the play button: a second press cancels the coroutine, halts ball
		/// and kicker animations and restores the slider.
		/// </summary>
		public void StartPlayingFrames()
		{
			if (isPlaying)
			{
				StopCoroutine(movePlayer);
				isPlaying = false;
				BallMover.StopAnimation();
				foreach (var kicker in moveEditorManager.AllKickers)
				{
					kicker.StopMoving();
				}
				SetPlayButtonSprite(isPlaying);
				// Assigning value rather than using SetValueWithoutNotify fires onValueChanged, so
				// OnValueChange saves the shown frame and loads startFrame.
				FrameSlider.value = startFrame;
				FrameSlider.interactable = true;
			}
			else
			{
				startFrame = lastSelectedFrame;
				movePlayer = StartCoroutine(PlayingFrames());
			}
		}

		public void OnValueChange(Slider slider)
		{
			Debug.Log("Saving for ID: " + lastSelectedFrame);
			// Frame 0 has no predecessor, so SaveSituation gets null as its source frame.
			FrameData FromFrame = lastSelectedFrame > 0 ? Move.Situations[lastSelectedFrame - 1] : null;
			FrameData ToFrame = Move.Situations[lastSelectedFrame];
			// ToFrame goes by ref, so whatever SaveSituation leaves in it is what GoToNextFrame
			// builds the next frame from.
			moveEditorManager.SaveSituation(FromFrame, ref ToFrame);
			if (lastSelectedFrame < (int)slider.value)
			{
				var nextFrame = GoToNextFrame(ToFrame, (int)slider.value, lastSelectedFrame);
				// Catches a forward step that stored no frame: with frames 0 and 1 (frameCount 2),
				// stepping from 1 to 2 leaves frameCount at 2 if the new frame matches frame 1, so
				// the slider snaps back to 1 silently and lastSelectedFrame is left unchanged.
				if ((int)slider.value >= frameCount)
				{
					slider.SetValueWithoutNotify(lastSelectedFrame);
					return;
				}
				moveEditorManager.LoadSituation(nextFrame);
			}
			else
			{
				// Moving back or staying put only reloads a stored frame; nothing new is created.
				moveEditorManager.LoadSituation(Move.Situations[(int)slider.value]);
			}
			// After the frame being left, the ball belongs to its pass receiver if one is set (ID
			// 0 or above), otherwise to its current controller.
			var controllingKicker = Move.Situations[lastSelectedFrame].PassReceivingKickerID >= 0 ? Move.Situations[lastSelectedFrame].PassReceivingKickerID : Move.Situations[lastSelectedFrame].BallControllingKickerID;
			// Pushes that owner forward: e.g. if frame 1 passes to kicker 3, frames 2, 3 and so on
			// get controller 3 until a null slot, and the loop stops right after a frame that has
			// its own receiver.
			for (int i = lastSelectedFrame + 1; i < Move.Situations.Count && Move.Situations[i] != null; i++)
			{
				Move.Situations[i].BallControllingKickerID = controllingKicker;
				if (Move.Situations[i].PassReceivingKickerID > -1)
					break;
			}
			// Updated last so every step above still refers to the frame being left.
			lastSelectedFrame = (int)slider.value;
		}

		/// <summary>
		/// Steps are dropped if they would leave the slider range; accepted ones fire OnValueChange
		/// through the value setter.
		/// </summary>
		public void ChangeFrameCount(int amount)
		{
			float slidervalue = FrameSlider.value + amount;
			if (slidervalue >= FrameSlider.minValue && slidervalue <= FrameSlider.maxValue)
				FrameSlider.value = slidervalue;
		}

		public void UpdateLabels(int FrameCount)
		{
			for (int i = 0; i < SliderLabels.Count; i++)
			{
				SliderLabels[i].gameObject.SetActive(i < FrameCount);
			}
			// Spreads the visible labels over the slider width with 40 subtracted per gap: width
			// 800 with 5 frames gives 800 / 4 - 40 = 160.
			layoutGroup.spacing = (SliderRectTransform.sizeDelta.x / (FrameCount - 1)) - 40;
		}

		/// <summary>
		/// Writes the scene into the current frame the same way OnValueChange does, but without
		/// changing frames, then runs the variant's name validation.
		/// </summary>
		public void SaveMove()
		{
			FrameData FromFrame = lastSelectedFrame > 0 ? Move.Situations[lastSelectedFrame - 1] : null;
			FrameData ToFrame = Move.Situations[lastSelectedFrame];
			moveEditorManager.SaveSituation(FromFrame, ref ToFrame);
			moveEditorManager.SelectedMoveVariant.NameValidation();
		}

		public void LoadMove()
		{
			// Picks the move whose name matches the selected variant within its category and start
			// situation.
			Move = moveEditorManager.MovePerCategory[moveEditorManager.SelectedMoveVariant.Category][moveEditorManager
				.SelectedMoveVariant.StartSituation].Find(x => x.Name == moveEditorManager.SelectedMoveVariant.MoveData.Name);
			moveEditorManager.LoadSituation(Move.Situations[0]);
			lastSelectedFrame = 0;
			// Set without notify so OnValueChange does not save the scene into this move using the
			// previous move's frame index.
			FrameSlider.SetValueWithoutNotify(0);
			frameCount = GetFrameCount();
		}

		public Move NewMove(Enums.Tactics.Move.Category category, Enums.Tactics.Move.StartSituation startSituation)
		{
			// Starts from the default move set for the start situation and registers it under the
			// given category before loading frame 0.
			Move = MoveEditorSerializer.LoadDefaultMoveSet(startSituation);
			moveEditorManager.MovePerCategory[category][startSituation].Add(Move);
			moveEditorManager.LoadSituation(Move.Situations[0]);
			lastSelectedFrame = 0;
			FrameSlider.SetValueWithoutNotify(0);
			frameCount = GetFrameCount();
			return Move;
		}

		private void SetPlayButtonSprite(bool playing)
		{
			PlayButtonImage.overrideSprite = playing ? StopSprite : PlaySprite;
		}

		/// <summary>
		/// For an empty slot, builds a frame that continues the current one: the ball passes to the
		/// receiver if set, no new pass, and each kicker starts where it ended. It is stored and
		/// counted only when CompareTo with frame lastFrameID is false, so the returned slot can
		/// still be null. An existing frame instead gets the handed-over ball and start positions
		/// re-chained to the current end positions.
		/// </summary>
		private FrameData GoToNextFrame(FrameData currentFrameData, int frameID, int lastFrameID)
		{
			if (Move.Situations[frameID] == null)
			{
				FrameData newFrameData = new FrameData();
				newFrameData.PassPosition = Vector3.zero;
				if (currentFrameData.PassReceivingKickerID != -1)
				{
					newFrameData.BallControllingKickerID = currentFrameData.PassReceivingKickerID;
				}
				else
				{
					newFrameData.BallControllingKickerID = currentFrameData.BallControllingKickerID;
				}
				newFrameData.PassReceivingKickerID = -1;
				newFrameData.KickerList = new List<FrameKickerData>();
				for (int i = 0; i < currentFrameData.KickerList.Count; i++)
				{
					// The constructor gets null for slot 0 and the current kicker data otherwise.
					var k = new FrameKickerData(frameID == 0 ? null : currentFrameData.KickerList[i]);
					k.EndPosition = currentFrameData.KickerList[i].EndPosition;
					k.StartPosition = currentFrameData.KickerList[i].EndPosition;
					newFrameData.KickerList.Add(k);
				}
				if (!newFrameData.CompareTo(Move.Situations[lastFrameID]))
				{
					Move.Situations[frameID] = newFrameData;
					frameCount++;
				}
			}
			else
			{
				if (currentFrameData.PassReceivingKickerID != -1)
					Move.Situations[frameID].BallControllingKickerID = currentFrameData.PassReceivingKickerID;
				for (int i = 0; i < currentFrameData.KickerList.Count; i++)
				{
					Move.Situations[frameID].KickerList[i].StartPosition = currentFrameData.KickerList[i].EndPosition;
				}
			}
			return Move.Situations[frameID];
		}

		private IEnumerator PlayingFrames()
		{
			isPlaying = true;
			SetPlayButtonSprite(isPlaying);
			FrameSlider.interactable = false;
			// Each pass animates the frame that is loaded, then steps the slider, whose
			// notification loads the next frame; the step never goes past frameCount - 1.
			for (int i = 0; i < frameCount; i++)
			{
				foreach (var kicker in moveEditorManager.AllKickers)
				{
					kicker.StartMoving();
					kicker.PassPath.SetActive(false);
				}
				BallMover.SetObjectFollower(BallMover.transform);
				// The ball follows a receiving kicker, or else blends toward a free pass position
				// when one is set away from the controller and not zero; otherwise it stays put.
				if (moveEditorManager.PassReceivingKicker != null)
				{
					BallMover.SetObjectToFollow(moveEditorManager.PassReceivingKicker.BallAnchor);
					BallMover.StartFollowAnimation();
				}
				else if (moveEditorManager.PassPosition != moveEditorManager.BallControllingKicker.transform.position && moveEditorManager.PassPosition != Vector3.zero)
				{
					BallMover.SetFirstPosition(moveEditorManager.BallControllingKicker.BallAnchor.position);
					BallMover.SetSecondPosition(moveEditorManager.PassPosition);
					BallMover.StartBlendInAnimation(false);
				}
				yield return new WaitForSeconds(1.5f);
				if (FrameSlider.value + 1 < frameCount)
					FrameSlider.value += 1;
			}
			FrameSlider.value = startFrame;
			isPlaying = false;
			foreach (var kicker in moveEditorManager.AllKickers)
			{
				// Only the flag is cleared here; unlike StartPlayingFrames, the kickers' mover
				// animations are not stopped.
				kicker.IsMoving = false;
			}
			SetPlayButtonSprite(isPlaying);
			FrameSlider.interactable = true;
		}

		void Start()
		{
			lastSelectedFrame = 0;
			frameCount = 0;
			NextFrameButton.onClick.AddListener(() => { ChangeFrameCount(1); });
			PreviousFrameButton.onClick.AddListener(() => { ChangeFrameCount(-1); });
			PlayFramesButton.onClick.AddListener(() => { StartPlayingFrames(); });
			FrameSlider.onValueChanged.AddListener((a) => { OnValueChange(FrameSlider); });
		}

		/// <summary>
		/// Counts non-null slots, skipping repeats of the first non-null frame object: [A, B, A,
		/// null] gives 2.
		/// </summary>
		private int GetFrameCount()
		{
			int count = 0;
			FrameData firstFrame = null;
			foreach (var frame in Move.Situations)
			{
				if (frame != null && !object.ReferenceEquals(frame, firstFrame))
				{
					count++;
				}
				if (firstFrame == null)
				{
					firstFrame = frame;
				}
			}
			return count;
		}

		/// <summary>
		/// Builds a frame from the kickers' current positions with start equal to end, so nothing
		/// moves, and with ball controller and receiver both set to kicker 0.
		/// </summary>
		private void InitializeStartSituation()
		{
			FrameData firstFrame = new FrameData();
			firstFrame.BallControllingKickerID = 0;
			firstFrame.PassPosition = Vector3.zero;
			firstFrame.PassReceivingKickerID = 0;
			firstFrame.KickerList = new List<FrameKickerData>();
			foreach (var kicker in moveEditorManager.AllKickers)
			{
				var k = new FrameKickerData(null);
				k.StartPosition = kicker.transform.position;
				k.EndPosition = kicker.transform.position;
				firstFrame.KickerList.Add(k);
			}
			Move.Situations[0] = firstFrame;
		}

		void Update()
		{
			// The pass line is redrawn each frame during playback because ball and kickers move.
			if (isPlaying)
			{
				moveEditorManager.UpdatePassVisualization();
			}
		}
	}
}
