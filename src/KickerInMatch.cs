/*
 * Drives one player token in the live match view. Awake caches the match GUI, the match-day data
 * and the field's half-size. Start sets the stamina baseline, the portrait and the jersey colour.
 * Update handles name fading, bench/field panels, the first border clamp and a glyph refresh each
 * match minute. In lineup mode a drag runs OnBeginDrag, OnDrag and OnEndDrag, then
 * WaitForDecision, which waits until no substitution decision is pending before writing the new
 * position into the user lineup or sending the token back. The token also owns four gizmo points
 * whose polygon is resized by stamina and clamped to the field edges, and it shares the static
 * portrait/jersey display mode with every other token.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The EventSystem calls these handler interfaces for drag, hover and deselect events on this
/// token's UI object.
/// </summary>
public class KickerInMatch : MonoBehaviour, IDeselectHandler, IDragHandler, IEndDragHandler, IBeginDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    public TextMeshProUGUI TrikotText;
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI BenchName;
    public Image TrikotImage;
    public GameObject SubIn;
    public GameObject SubOut;
    public Image CardInjuryBadge;
    [SerializeField] private GameObject BenchNamePanel;
    [SerializeField] private GameObject BenchBackground;
    [SerializeField] private GameObject FieldNamePanel;
    [SerializeField] public CanvasGroup FieldNamePanelCanvas;
    public GameObject Glyph;
    [SerializeField] Transform kickerPortrait;
    public KickerGlyph GlyphScript;
    public GameObject JerseyShadow;
    /// <summary>
    /// Holds player data such as stamina, name and club. Match-only state such as onField and
    /// CurrentPosition lives in MatchKicker.
    /// </summary>
    public Kicker Kicker;
    public bool isDraggable = true;

    public GameObject ClonePrefab;
    public MatchKickerCache MatchKicker;
    /// <summary>
    /// These are four gizmo handles. UpdateConditionArrows moves index 0 toward negative x, 1
    /// toward positive y, 2 toward positive x and 3 toward negative y as stamina grows, and
    /// GetTotalValue sums their absolute offsets.
    /// </summary>
    public List<GameObject> Points;
    public List<GameObject> Arrows;
    public GameObject Polygon;
    /// <summary>
    /// StartParent is the parent before the drag and is used to return a bench drop. NewParent is
    /// looked up in FieldLibrary to find the new lineup position.
    /// </summary>
    public Transform StartParent;
    public Transform NewParent;
    /// <summary>
    /// Reset to null when a drag begins. WaitForDecision changes the lineup or returns the token
    /// only while it is still null.
    /// </summary>
    public Transform PossibleNewParent;
    public float TotalValue;
    /// <summary>
    /// Holds distances from the token to the top, right, bottom and left field edges, in that index
    /// order, as filled by updateBorderValues.
    /// </summary>
    public float[] BorderValues;
    public bool isSelected;
    public bool EnemyKicker;
    /// <summary>
    /// WaitForDecision polls this every frame and finishes a drop only once it is false.
    /// </summary>
    public bool WaitingForSubstitutionDecision;
    public List<GridCell> ActionCells;
    /// <summary>
    /// Update scans these counts for their maximum whenever the token is selected.
    /// </summary>
    public Dictionary<GridCell, int> ActionCellCounter;
    /// <summary>
    /// Update only raises this value toward the largest ActionCellCounter count. It never lowers
    /// it.
    /// </summary>
    public float PersonalHighest;

    /// <summary>
    /// A one-shot flag, so the first Update in which the kicker is on the field applies the stamina
    /// arrows and border clamp exactly once.
    /// </summary>
    bool start = true;
    public Vector3 StartPos;
    public Vector3 CurrentPosition;
    /// <summary>
    /// Holds the local position from the last drag frame in which the pointer was over a drop zone.
    /// OnEndDrag snaps back to it.
    /// </summary>
    public Vector3 lastValidPosition;
    bool showName = true;
    /// <summary>
    /// The alpha the name panel had when ShowName was last called, used as the start value of the
    /// fade.
    /// </summary>
    float startNameAlpha = 1f;
    public KickerShotVisualization KSV;
    public RectRotator JerseyAnimator;
    public RectRotator GlyphAnimator;

    /// <summary>
    /// The Scale* properties below simply read and write the serialized scaling fields in the
    /// KickerAnimation region.
    /// </summary>
    public bool IsScalingUp
    {
        get
        {
            return isScalingUp;
        }

        set
        {
            isScalingUp = value;
        }
    }

    public bool IsScalingDown
    {
        get
        {
            return isScalingDown;
        }

        set
        {
            isScalingDown = value;
        }
    }

    public float ScaleStart
    {
        get
        {
            return scaleStart;
        }

        set
        {
            scaleStart = value;
        }
    }

    public float ScaleEnd
    {
        get
        {
            return scaleEnd;
        }

        set
        {
            scaleEnd = value;
        }
    }

    public float ScaleUpDuration
    {
        get
        {
            return scaleUpDuration;
        }

        set
        {
            scaleUpDuration = value;
        }
    }

    public float ScaleDownDuration
    {
        get
        {
            return scaleDownDuration;
        }

        set
        {
            scaleDownDuration = value;
        }
    }

    public AnimationCurve ScaleUpCurve
    {
        get
        {
            return scaleUpCurve;
        }

        set
        {
            scaleUpCurve = value;
        }
    }

    public AnimationCurve ScaleDownCurve
    {
        get
        {
            return scaleDownCurve;
        }

        set
        {
            scaleDownCurve = value;
        }
    }

    public float ScaleTimeElapsed
    {
        get
        {
            return scaleTimeElapsed;
        }

        set
        {
            scaleTimeElapsed = value;
        }
    }

    public SCALE_MODE ScaleMode
    {
        get
        {
            return scaleMode;
        }

        set
        {
            scaleMode = value;
        }
    }

    MatchLiveFeedGUI mlfg;
    MatchDayData data;
    /// <summary>
    /// The user field transform. fieldWidth and fieldHeight are half its sizeDelta, so they are
    /// compared against absolute local coordinates measured from the field's centre.
    /// </summary>
    Transform field;
    float fieldWidth;
    float fieldHeight;
    /// <summary>
    /// The currently running lerpPosition coroutine, so Run can stop it before starting another.
    /// </summary>
    Coroutine running;
    /// <summary>
    /// Holds the stamina-derived offset last applied to Points. UpdateConditionArrows moves the
    /// points only by the difference, which keeps any border clamping applied to them.
    /// </summary>
    float oldStamina;
    Color defaultTrikotColor;

    /// <summary>
    /// Time elapsed in the current name fade. Update resets it once the alpha has reached its
    /// target exactly.
    /// </summary>
    float timeCount = 0f;

    #region Drag&Drop

    /// <summary>
    /// This plane runs through the user field's world corners. It is built at drag start so OnDrag
    /// can project the pointer onto the field surface.
    /// </summary>
    Plane fieldplane;
    Vector3[] corners;

    public void OnBeginDrag(PointerEventData eventData)
    {
        //if we are not in linup mode or trying to drag a gk, we stop the method here
        if (!mlfg.LineUpConfiguration || MatchKicker.CurrentPosition == Kicker.NewPositions.GK || !isDraggable || EnemyKicker)
        {
            return;
        }

        //Otherwise, we store the position of the kicker before we started dragging him. 
        UnityEngine.Debug.Log("OnBeginDrag");
        // Position and parent are recorded here so a drop that is rejected can restore them.
        StartPos = transform.position;
        UnityEngine.Debug.Log("StartPosition : " + StartPos);
        StartParent = transform.parent;
        NewParent = transform.parent;
        UnityEngine.Debug.Log("StartParent : " + StartParent.name);
        PossibleNewParent = null;
        corners = new Vector3[4];
        // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right. Any three of
        // these define the field plane.
        mlfg.UserField.GetComponent<RectTransform>().GetWorldCorners(corners);
        fieldplane = new Plane(corners[0], corners[1], corners[2]);
        // Set before SwitchToBenchMode, so it and Update know a drag is in progress and leave the
        // token's panels and depth alone.
        dragging = true;
        if (!MatchKicker.onField)
        {
            // A bench token is taken out of its layout group and lifted to the field's
            // grandparent, so it can move freely over the field. It also switches to field-style
            // panels.
            GetComponent<LayoutElement>().ignoreLayout = true;
            transform.SetParent(field.parent.parent);
            SwitchToBenchMode(true);
        }
        else 
        {
            // An on-field token is reparented to the field itself, so its localPosition is
            // field-relative for the border checks in WaitForDecision.
            transform.SetParent(field);
        }
        // With raycasts off, the pointer ray hits whatever lies under the dragged token. OnDrag
        // and OnEndDrag rely on pointerCurrentRaycast to detect drop zones.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        DropZonePlaceHolder[] zones = field.GetComponentsInChildren<DropZonePlaceHolder>();

        // Drop zones accept raycasts only while a drag is running. WaitForDecision turns them off
        // again.
        foreach (DropZonePlaceHolder zone in zones)
        {
            zone.gameObject.GetComponent<Image>().raycastTarget = true;
        }
        OnClick();
    }
    /// <summary>
    /// Marks this token as the only selected one among all tokens in KickerToKickerInMatch and
    /// removes its jersey shadow. In analysis mode it also hands its polygon to the grid and shows
    /// its arrows.
    /// </summary>
    public void OnClick()
    {
        if (EnemyKicker||!isDraggable)
        {
            return;
        }
        //If we are in analysis modus, we show the polygon, so it can be scaled
        if (mlfg.AnalysisConfiguration)
        {
            mlfg.GridScript.polygon = Polygon;
            HighLightMe(true);
            foreach (GameObject arrow in Arrows)
            {
                arrow.SetActive(true);
            }
        } else if (mlfg.LineUpConfiguration && MatchKicker.onField)
        {
            // Moves the gizmo container (the parent of Points) to StartPos, so the polygon follows
            // the token's recorded position.
            Points[0].transform.parent.transform.position = StartPos;
        }
        foreach (KickerInMatch k in mlfg.KickerToKickerInMatch.Values)
        {
            if (k == this)
            {
                k.isSelected = true;
            }
            else
            {
                k.isSelected = false;
            }
        }
        UnityEngine.Debug.Log("Clicked on KickerInMatch");
        HighLightMe(true);
    }

    /// <summary>
    /// Undoes OnClick's visuals by hiding the arrows and restoring the shadow. It leaves isSelected
    /// as it is.
    /// </summary>
    public void OnDeselect(BaseEventData data)
    {
        if (EnemyKicker)
        {
            return;
        }
        UnityEngine.Debug.Log("Deselected KickerInMatch");
        foreach (GameObject arrow in Arrows)
        {
            arrow.SetActive(false);
        }
        HighLightMe(false);
    }

    public void OnDrag(PointerEventData eventData)
    {
        //if we are not in linup mode or if we are dragging a gk or if we are dragging an enemykicker, we stop the method here
        if (!mlfg.LineUpConfiguration || MatchKicker.CurrentPosition == Kicker.NewPositions.GK || !isDraggable || EnemyKicker)
        {
            return;
        }

        Ray ray = GUIManager.Instance.RefLib.MainCamera.ScreenPointToRay(eventData.position);
        // This runs before the token moves this frame, so it stores the previous frame's position
        // whenever the pointer is over a drop zone.
        if (eventData.pointerCurrentRaycast.gameObject != null && eventData.pointerCurrentRaycast.gameObject.GetComponent<DropZonePlaceHolder>())
        {
            this.lastValidPosition = transform.localPosition;
        }
        float distance;
        // Plane.Raycast returns false when the ray is parallel to the plane or meets it behind the
        // camera. In that case the token stays put and is only clamped inside the field.
        if (fieldplane.Raycast(ray, out distance))
        {
            transform.position = ray.GetPoint(distance);
        } else
        {
            CheckBorderCollision();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Raycast blocking is restored before the guard, so even a drag that was rejected leaves
        // the token clickable.
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        //if we are not in linup mode or trying to drag a gk, we stop the method here
        if (!mlfg.LineUpConfiguration || MatchKicker.CurrentPosition == Kicker.NewPositions.GK || !isDraggable || EnemyKicker)
        {
            return;
        }

        // Dropping anywhere that is not a drop zone puts the token back at the last local position
        // that was over one.
        if (eventData.pointerCurrentRaycast.gameObject == null || (eventData.pointerCurrentRaycast.gameObject != null && !eventData.pointerCurrentRaycast.gameObject.GetComponent<DropZonePlaceHolder>()))
        {
            transform.localPosition = lastValidPosition;
        }
        // The drop is finished in a coroutine, so a pending substitution choice can complete
        // before the lineup is changed.
        this.StartCoroutine<int>(WaitForDecision());
    }

    public IEnumerator WaitForDecision()
    {
        //wait for the decision that has to be made for a playerswitch -> if players get an injury they need to know who is allowed to switch in, that's why there is this method.
        while (WaitingForSubstitutionDecision)
        {
            yield return null;
        }

        UnityEngine.Debug.Log("Current newPosition of Draggedkicker is " + MatchKicker.CurrentPosition.ToString() + " so he is onField? : " + MatchKicker.onField.ToString() + " And his possibleNewParent is " + PossibleNewParent);


        UnityEngine.Debug.Log("His StartParent is " + StartParent);

        //      if the kicker was dropped on the field and not on the swap zone another kicker
        if (MatchKicker.onField && PossibleNewParent == null && mlfg.UserField.GetComponent<FieldLibrary>().PositionOfGameObject[NewParent.gameObject] != Kicker.NewPositions.GK)
        {
            UnityEngine.Debug.Log("OnEndDrag");
            //Needs to be in the hierarchie bconditions of the field for the new parent
            if (Mathf.Abs(transform.localPosition.x) < fieldWidth && Mathf.Abs(transform.localPosition.y) < fieldHeight)
            {
                UnityEngine.Debug.Log("Set new Parent: " + NewParent);
                UnityEngine.Debug.Log("OldPosition: " + transform.localPosition);
                transform.SetParent(NewParent);
                UnityEngine.Debug.Log("NewPosition: " + transform.localPosition);
                // The kicker's entry is moved from its old position list to the list of the
                // position mapped from NewParent. break stops at the first match, so removing
                // inside the loop is harmless.
                var positionEntries = data.UserLineUp.PositionToList[MatchKicker.CurrentPosition];
                for (int i = 0; i < positionEntries.Count; i++)
                {
                    if (positionEntries[i].Key == Kicker)
                    {
                        data.UserLineUp.PositionToList[MatchKicker.CurrentPosition].RemoveAt(i);
                        MatchKicker.CurrentPosition = mlfg.UserField.GetComponent<FieldLibrary>().PositionOfGameObject[NewParent.gameObject];

                        NameText.text = Kicker.LastName + " (" + SettingsService.GetLocalizedToken(MatchKicker.CurrentPosition.GetLocalizationKey()) + ")";
                        //set new cordinates to update position cluster lists with the new position

                        data.UserLineUp.PositionToList[MatchKicker.CurrentPosition].Add(new KeyValuePair<Kicker, Vector2>(Kicker, new Vector2(-transform.localPosition.x / 0.6f, -transform.localPosition.y / 1.77f)));
                        // The cluster lists are rebuilt from the updated lineup so they reflect
                        // the new position.
                        MatchKicker.MatchTeam.UpdateMatchKickerPositionClusterLists(data.UserLineUp);
                        break;
                    }
                }
                // The accepted spot becomes the new rollback point for later drags.
                StartPos = transform.position;
            }
            else
            {
                UnityEngine.Debug.Log("Back to Start");
                transform.position = StartPos;
            }
        }
        //If the kicker was not dropped on the field or another kicker
        else if (PossibleNewParent == null)
        {
            GetComponent<LayoutElement>().ignoreLayout = false;
            transform.SetParent(StartParent);
            SwitchToBenchMode(MatchKicker.onField);
        }

        foreach (DropZonePlaceHolder zone in field.GetComponentsInChildren<DropZonePlaceHolder>())
        {
            zone.gameObject.GetComponent<Image>().raycastTarget = false;
        }
        // Clearing this lets Update keep the bench/field panels in step with onField again.
        dragging = false;
    }
    #endregion

    /// <summary>
    /// Flips the glyph, and the jersey parts take the glyph's old state, so exactly one of the two
    /// is shown. If Awake has not run yet, it and Start are called first so mlfg and the other
    /// cached references exist.
    /// </summary>
    public void ToggleGlyphs()
    {
        bool isGlyphActive = (Glyph.activeSelf) ? true : false;

        Glyph.SetActive(!isGlyphActive);

        if (mlfg == null)
        {
            Awake();
            Start();
        }

        TrikotText.gameObject.SetActive(isGlyphActive);
        TrikotImage.gameObject.SetActive(isGlyphActive);
        JerseyShadow.gameObject.SetActive(isGlyphActive);
    }

    /// <summary>
    /// Shows the glyph when the shared isPortraitMode is set, and the jersey number, image and
    /// shadow otherwise.
    /// </summary>
    public void UpdateGlyph()
    {
        Glyph.SetActive(isPortraitMode);

        if (mlfg == null)
        {
            Awake();
            Start();
        }

        TrikotText.gameObject.SetActive(!isPortraitMode);
        TrikotImage.gameObject.SetActive(!isPortraitMode);
        JerseyShadow.gameObject.SetActive(!isPortraitMode);
    }

    /// <summary>
    /// Flips the static mode shared by every token, then applies it to each token in the given
    /// collection.
    /// </summary>
    public static void ToggleKickerGlyphs(Dictionary<Kicker, KickerInMatch>.ValueCollection kickersDict)
    {
        isPortraitMode = !isPortraitMode;
        foreach (KickerInMatch km in kickersDict)
        {
            km.UpdateGlyph();
        }
    }

    #region update Gizmos and Polygon
    /// <summary>
    /// Clamps the polygon handles and the token to the field. The token is reparented to the field
    /// temporarily with world position kept, so localPosition is measured from the field centre,
    /// and the original parent is restored at the end.
    /// </summary>
    public void CheckBorderCollision()
    {
        //Set the parent to the field to work with the localposition of the PlayerPosition, so we can see if it's in the borders
        Transform p = transform.parent;
        transform.SetParent(field, true);
        updateBorderValues();
        // On the left half, Points[3] is pulled in so that x + Points[3].y reaches the edge. For
        // example, with fieldWidth 500, x = -400 and y = -175, the sum 575 exceeds 500, so y
        // becomes -100.
        if (transform.localPosition.x < 0 && (Mathf.Abs(transform.localPosition.x +
            Points[3].transform.localPosition.y) > fieldWidth))
        {
            Vector3 a = Points[3].transform.localPosition;
            Points[3].transform.localPosition = new Vector3(Points[3].transform.localPosition.x, -fieldWidth +
                Mathf.Abs(transform.localPosition.x), Points[3].transform.localPosition.z);
            // The old local position is passed along with the handle, so its GizmosController can
            // update its vectors.
            Points[3].GetComponent<GizmosController>().UpdateKickerVectors(a, Points[3].transform);
        }
        else if (transform.localPosition.x > 0 && (Mathf.Abs(transform.localPosition.x +
            Points[1].transform.localPosition.y) > fieldWidth))
        {
            Vector3 a = Points[1].transform.localPosition;
            Points[1].transform.localPosition = new Vector3(Points[1].transform.localPosition.x, fieldWidth -
                Mathf.Abs(transform.localPosition.x), Points[1].transform.localPosition.z);
            Points[1].GetComponent<GizmosController>().UpdateKickerVectors(a, Points[1].transform);
        }

        // The vertical check works the same way. With fieldHeight 400, y = -300 and Points[2].x =
        // 175, |-475| exceeds 400, so x becomes 100.
        if (transform.localPosition.y < 0 && (Mathf.Abs(transform.localPosition.y -
            Points[2].transform.localPosition.x) > fieldHeight))
        {
            Vector3 a = Points[2].transform.localPosition;
            Points[2].transform.localPosition = new Vector3(fieldHeight - Mathf.Abs(transform.localPosition.y),
                Points[2].transform.localPosition.y, Points[2].transform.localPosition.z);
            Points[2].GetComponent<GizmosController>().UpdateKickerVectors(a, Points[2].transform);
        }
        else if (transform.localPosition.y > 0 && (Mathf.Abs(transform.localPosition.y -
            Points[0].transform.localPosition.x) > fieldHeight))
        {
            Vector3 a = Points[0].transform.localPosition;
            Points[0].transform.localPosition = new Vector3(-fieldHeight + Mathf.Abs(transform.localPosition.y),
                Points[0].transform.localPosition.y, Points[0].transform.localPosition.z);
            Points[0].GetComponent<GizmosController>().UpdateKickerVectors(a, Points[0].transform);
        }

        // The token itself is kept 50 units inside each edge. For example, with fieldWidth 500, x
        // = 480 becomes 450 and x = -480 becomes -450.
        if (Mathf.Abs(transform.localPosition.x) + 50 > fieldWidth)
        {
            float x = transform.localPosition.x > 0 ? fieldWidth - 50 : -fieldWidth + 50;
            transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        }

        if (Mathf.Abs(transform.localPosition.y) + 50 > fieldHeight)
        {
            float y = transform.localPosition.y > 0 ? fieldHeight - 50 : -fieldHeight + 50;
            transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);

        }

        transform.SetParent(p, true);

        Polygon.GetComponent<PolygonGenerator>().UpdatePolygon();
    }

    /// <summary>
    /// Turns stamina into a reach of stamina/100 × 350 with a floor of 175. Only the change since
    /// the last call is applied to the four handles, then the polygon and the grid cells are
    /// refreshed. For example, stamina 80 gives 280, and stamina 40 gives 140, which is raised to
    /// 175.
    /// </summary>
    public void UpdateConditionArrows()
    {
        //Changed stamina code for the publishment
        float stamina = Kicker.Stamina;
        stamina = stamina / 100;
        stamina = 350 * stamina;
        if (stamina < 175) { stamina = 175; }
        Points[0].transform.localPosition = new Vector3(Points[0].transform.localPosition.x + oldStamina - stamina,
                    Points[0].transform.localPosition.y, Points[0].transform.localPosition.z);
        Points[1].transform.localPosition = new Vector3(Points[1].transform.localPosition.x,
            Points[1].transform.localPosition.y - oldStamina + stamina, Points[1].transform.localPosition.z);
        Points[2].transform.localPosition = new Vector3(Points[2].transform.localPosition.x - oldStamina + stamina,
            Points[2].transform.localPosition.y, Points[2].transform.localPosition.z);
        Points[3].transform.localPosition = new Vector3(Points[3].transform.localPosition.x,
            Points[3].transform.localPosition.y + oldStamina - stamina, Points[3].transform.localPosition.z);
        oldStamina = stamina;
        Polygon.GetComponent<PolygonGenerator>().UpdatePolygon();
        mlfg.GridScript.UpdateGridCells(this, Polygon.GetComponent<PolygonGenerator>());
    }

    //In this method the size of this kickerpolygon will be measured. The average value of this polygon will show how
    //aggressive a player plays
    public float GetTotalValue()
    {
        // For example, handle offsets of -280, 280, 280 and -280 give 1120.
        TotalValue = Mathf.Abs(Points[0].transform.localPosition.x) + Mathf.Abs(Points[1].transform.localPosition.y)
            + Mathf.Abs(Points[2].transform.localPosition.x) + Mathf.Abs(Points[3].transform.localPosition.y);
        return TotalValue;
    }

    #endregion

    /// <summary>
    /// The gizmo container jumps to the target at once. The token itself is animated there unless
    /// the chances panel is open, in which case it does not move.
    /// </summary>
    public void Run(Vector3 newPosition, float time)
    {

        Points[0].transform.parent.transform.position = newPosition;
        if (SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.ChancesPanel.activeInHierarchy)
        {
            return;
        }

        if (running != null)
        {
            StopCoroutine(running);
        }
        running = StartCoroutine(lerpPosition(newPosition, time));
    }



    public void StopRun()
    {
        if (running != null)
        {
            StopCoroutine(running);
        }
    }

    /// <summary>
    /// Highlighting works by turning off the jersey image's Shadow.
    /// </summary>
    public void HighLightMe(bool on)
    {
        TrikotImage.GetComponent<Shadow>().enabled = !on;
    }

    /// <summary>
    /// Moves linearly by the fraction elapsed/time each frame. If time is zero or less, the loop
    /// never runs. Clearing running at the end tells Run that no lerp is active.
    /// </summary>
    IEnumerator lerpPosition(Vector3 newPosition, float time)
    {
        float elapsedTime = 0;
        Vector3 startPosition = transform.position;
        while (elapsedTime < time)
        {
            transform.position = Vector3.Lerp(startPosition, newPosition, (elapsedTime / time));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        running = null;
    }

    public enum InformationIcon
    {
        Injured,
        SubstitutedIn,
        SubstitutedOut,
        Card,
    }

    public bool isHome;

    /// <summary>
    /// Injury and card icons share one badge and activate the object three parents above it. Only
    /// the card case changes the tint, to yellow. Substitution icons are separate objects.
    /// </summary>
    public void SetInformationIcon(InformationIcon icon)
    {
        switch (icon)
        {
            case InformationIcon.Injured:
                CardInjuryBadge.transform.parent.parent.parent.gameObject.SetActive(true);
                CardInjuryBadge.overrideSprite = mlfg.Injury;
                break;
            case InformationIcon.SubstitutedIn:
                SubIn.gameObject.SetActive(true);
                break;
            case InformationIcon.SubstitutedOut:
                SubOut.gameObject.SetActive(true);
                break;
            case InformationIcon.Card:
                CardInjuryBadge.transform.parent.parent.parent.gameObject.SetActive(true);
                CardInjuryBadge.overrideSprite = mlfg.Card;
                CardInjuryBadge.color = Color.yellow;
                break;
        }

    }

    /// <summary>
    /// The current alpha is captured, so the fade that Update drives continues from wherever the
    /// panel is now.
    /// </summary>
    public void ShowName(bool doShow)
    {
        showName = doShow;
        startNameAlpha = FieldNamePanelCanvas.alpha;
    }

    [SerializeField] private float scaleUpDuration = 1f;

    [SerializeField] private float scaleDownDuration = 1f;

    #region scaling

    /// <summary>
    /// Advances the fade by one frame, with timeCount capped at duration. The curve is 6t⁵ − 15t⁴ +
    /// 10t³. For example, t = 0.25 gives about 0.104 and t = 0.5 gives 0.5.
    /// </summary>
    private void NameFade(float from, float to, float duration)
    {
        if (timeCount < duration)
        {
            timeCount += Time.deltaTime;
            timeCount = (timeCount > duration) ? duration : timeCount;
            float t = timeCount / duration;
            //Cubic in out
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            FieldNamePanelCanvas.alpha = Mathf.Lerp(from, to, t);
        }
        else
        {
            FieldNamePanelCanvas.alpha = to;
        }
    }
    #endregion

    void drawKickerBasedHeatMap()
    {
        mlfg.SelectedKickers.Add(MatchKicker);
    }

    /// <summary>
    /// Distances to the top, right, bottom and left edges are measured from the field centre. Each
    /// is written both to BorderValues and to the matching handle's GizmosController. For example,
    /// with fieldHeight 400 and y = 100, index 0 is 300 and index 2 is 500.
    /// </summary>
    void updateBorderValues()
    {
        BorderValues[0] = Points[0].GetComponent<GizmosController>().BorderValue = fieldHeight -
        transform.localPosition.y;
        BorderValues[1] = Points[1].GetComponent<GizmosController>().BorderValue = fieldWidth -
            transform.localPosition.x;
        BorderValues[2] = Points[2].GetComponent<GizmosController>().BorderValue = fieldHeight +
            transform.localPosition.y;
        BorderValues[3] = Points[3].GetComponent<GizmosController>().BorderValue = fieldWidth +
            transform.localPosition.x;
    }
    #region KickerAnimation
    //Takes care of the scaling stuff for the kickers to get a little bigger while scaling up and smaller while scaling down
    [Header("Scaling")]
    [SerializeField] private bool isScalingUp;

    [SerializeField] private bool isScalingDown;

    [SerializeField] private float scaleStart;

    [SerializeField] private float scaleEnd;

    [SerializeField] AnimationCurve scaleUpCurve;

    [SerializeField] AnimationCurve scaleDownCurve;

    [SerializeField] private float currentScaleDuration;
    [SerializeField] private float scaleTimeElapsed;

    [SerializeField] private SCALE_MODE scaleMode = SCALE_MODE.none;

    public enum SCALE_MODE
    {
        none,
        scaleUp,
        scaleDown,
    }
    #endregion

    #region VisualStuffHelper
    /// <summary>
    /// The parameter is whether the kicker is on the field. A bench token that is not being dragged
    /// has its z reset to 0. Bench background and name show off the field, and the field name panel
    /// shows on it.
    /// </summary>
    private void SwitchToBenchMode(bool isOnField)
    {
        if (!isOnField && !dragging)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        }
        BenchBackground.SetActive(!isOnField);
        BenchNamePanel.SetActive(!isOnField);
        FieldNamePanel.SetActive(isOnField);
    }

    /// <summary>
    /// True from OnBeginDrag until WaitForDecision finishes a drop.
    /// </summary>
    bool dragging;

    /// <summary>
    /// Pulses whichever visual is shown (glyph or jersey) for 1 / TextSpeedMultiplicator seconds,
    /// then stops the animations.
    /// </summary>
    public IEnumerator Pulse()
    {
        if (!Glyph.gameObject.activeInHierarchy)
        {
            JerseyAnimator.StartAnimations(false, false, true);
            yield return new WaitForSeconds(1 / mlfg.TextSpeedMultiplicator);
            JerseyAnimator.StopAnimations(true, true, true);
        }
        else
        {
            GlyphAnimator.StartAnimations(false, false, true);
            yield return new WaitForSeconds(1 / mlfg.TextSpeedMultiplicator);
            GlyphAnimator.StopAnimations(true, true, true);

        }
    }
    #endregion

    /// <summary>
    /// Caches the GUI, match data, field and its half extents before any handler uses them.
    /// ToggleGlyphs and UpdateGlyph call this directly if it has not run yet.
    /// </summary>
    void Awake()
    {
        mlfg = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef;
        data = GameManager.Instance.MatchMgr.MatchDayData;
        field = mlfg.UserField.transform;
        fieldWidth = field.GetComponent<RectTransform>().sizeDelta.x / 2;
        fieldHeight = field.GetComponent<RectTransform>().sizeDelta.y / 2;
        BorderValues = new float[4];
        KSV = GetComponent<KickerShotVisualization>();
    }


    private void Update()
    {
        if (isSelected)
        {
            // Tracks the largest per-cell action count seen while selected.
            foreach(var vals in ActionCellCounter.Values)
            {
                if (vals > PersonalHighest)
                {
                    PersonalHighest = vals;
                }
            }
        }
        //Update Position for PostMatch
        if (start && MatchKicker.onField)
        {
            UpdateConditionArrows();
            CheckBorderCollision();
            start = false;
        }

        CurrentPosition = transform.position;

        // A small state machine: fade in over 0.3 s while the name should show, fade out over 0.1
        // s while it should hide, and reset timeCount once the alpha sits exactly at 1 or 0.
        if (showName && FieldNamePanelCanvas.alpha < 1f)
        {
            NameFade(startNameAlpha, 1f, 0.3f);
        }
        else if (showName && FieldNamePanelCanvas.alpha == 1f)
        {
            timeCount = 0f;
        }
        else if (!showName && FieldNamePanelCanvas.alpha > 0f)
        {
            NameFade(startNameAlpha, 0f, 0.1f);
        }
        else if (!showName && FieldNamePanelCanvas.alpha == 0f)
        {
            timeCount = 0f;
        }

        // Goalkeeper jerseys are forced to white on every frame.
        if (MatchKicker.CurrentPosition == Kicker.NewPositions.GK && TrikotImage.color != Color.white)
        {
            TrikotImage.color = Color.white;
        }

        if (!dragging)
        SwitchToBenchMode(MatchKicker.onField);

        // The glyph is refreshed only when the match minute changes.
        if (lastUpdatedMinute != mlfg.MEP.CurrentMinute)
        {
            GlyphScript.SetKicker(Kicker);
            lastUpdatedMinute = mlfg.MEP.CurrentMinute;
        }
    }

    /// <summary>
    /// Starting at 0 means the first glyph refresh in Update waits for a minute other than 0. Start
    /// has already set the glyph once.
    /// </summary>
    int lastUpdatedMinute = 0;

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering shows the names of this token's team, and leaving passes null.
        mlfg.ShowNamesOfTeam(MatchKicker.MatchTeam);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mlfg.ShowNamesOfTeam(null);
    }

    private void Start()
    {
        // Uses the same formula as UpdateConditionArrows, so if stamina has not changed, the first
        // call in Update moves the handles by zero.
        oldStamina = Kicker.Stamina / 100*350;
        if (oldStamina < 175) {
            oldStamina = 175;
        }
        ActionCells = new List<GridCell>();
        // Cells are keyed with GridCell's own comparer, so equal cells share one counter.
        ActionCellCounter = new Dictionary<GridCell, int>(new GridCell.EqualityComparer());
        StartPos = transform.position;
        PortraitGenerator.instance.CreatePortrait(MatchKicker.Kicker, kickerPortrait, PortraitGenerator.PortraitSize.Small, false, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
        GlyphScript.SetKicker(MatchKicker.Kicker);
        // Tokens from the user's club take the user's home or away jersey colour. Every other
        // token gets the colour from GUIUtilities.GetEnemyOrUserColor(true).
        defaultTrikotColor =  (this.Kicker.CurrentClub == GameManager.Instance.GetClubOfCurrentUser()) ?
            SettingsService.Instance.JerseyUtils.GetCurrentUserJerseyColor(isHome) :
            GUIUtilities.GetEnemyOrUserColor(true);
        SwitchToBenchMode(MatchKicker.onField);

        // A coroutine cannot be started on an inactive object, so in that case the canvas group is
        // made fully visible at once.
        if (gameObject.activeInHierarchy)
        {
            this.StartCoroutine<int>(GUIUtilities.FadeCanvasGroup(0f, 1f, GetComponent<CanvasGroup>(), 0.3f));
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 1;
        }

    }

    #region Animation
    /// <summary>
    /// Syncs the glyph/jersey choice with the shared mode each time the token is enabled, and hides
    /// the shot direction marker.
    /// </summary>
    private void OnEnable()
    {
        UpdateGlyph();

        KSV.ShotDirection.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        KSV.ShotDirection.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Shared by all tokens and flipped only by ToggleKickerGlyphs. UpdateGlyph reads it.
    /// </summary>
    public static bool isPortraitMode;
}
