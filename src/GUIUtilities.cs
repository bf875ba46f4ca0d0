/*
 * Provides static helpers for Unity UI: currency formatting and parsing, UI spawning and
 * destroying, frame-driven tweens of position, scale, alpha and font size, colour lookups, and
 * colour histograms of textures. The currency helpers share two static fields, cultureInfo and
 * currencyMultiplier, which ChangeCulture sets from entries first registered with LoadCultureInfo.
 * Every formatter that takes no explicit culture reads both fields. The tween coroutines advance a
 * timer by Time.deltaTime each frame, turn it into a fraction from 0 to 1, and pass it through
 * StepStyle or an inline smootherstep before interpolating. The loading screen helpers combine
 * SpawnGUI, FadeCanvasGroup and DestroyGUI.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class GUIUtilities {
    /// <summary>
    /// Returns the active culture, which is de-DE until a successful ChangeCulture replaces it.
    /// </summary>
    public static System.Globalization.CultureInfo getCultureInfo() {
        return cultureInfo;
    }

    #region MoneyUtilities

    /// <summary>
    /// Default culture used by all currency and thousand-separator formatting until ChangeCulture
    /// succeeds.
    /// </summary>
    private static System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.GetCultureInfo("de-DE");
    /// <summary>
    /// Registry of currency settings keyed by CurrencyValues.id, filled by LoadCultureInfo and read
    /// by ChangeCulture. It is public, so other code can also change it directly.
    /// </summary>
    public static IDictionary<int, CurrencyValues> cultureInfos = new Dictionary<int, CurrencyValues>();
    /// <summary>
    /// Factor applied by MultiplyValueByCurrency. With the starting value of 1, values are
    /// displayed unchanged until ChangeCulture loads a different factor.
    /// </summary>
    private static decimal currencyMultiplier = 1;

    /// <summary>
    /// Empties the registry only. The active cultureInfo and currencyMultiplier stay in effect
    /// until the next successful ChangeCulture.
    /// </summary>
    public static void ClearCultureInfo() {
        cultureInfos.Clear();
    }

    public static void LoadCultureInfo(CurrencyValues values) {
        // ContainsKey checks only the key. When the key is already there the else branch
        // overwrites its value.
        if (!cultureInfos.ContainsKey(values.id)) {
            cultureInfos.Add(values.id, values);
        } else {
            cultureInfos[values.id] = values;
        }
    }

    /// <summary>
    /// Switches the active culture and multiplier to a registered entry. A missing ID makes the
    /// dictionary indexer throw, and any exception here is caught and logged, so the earlier
    /// settings stay in effect.
    /// </summary>
    public static void ChangeCulture(int ID) {
        try {
            // The culture is assigned before the factor. If GetCultureInfo rejects the iso code,
            // neither field changes, so the two never come from different entries.
            cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(cultureInfos[ID].isocode);
            currencyMultiplier = cultureInfos[ID].factor;
        } catch {
            Debug.LogError("KEY WITH ID " + ID + " DOES NOT EXIST!");
        }
    }

    #endregion


    #region LoadingScreenUtilities

    /// <summary>
    /// Creates the loading screen only when SettingsService holds none, then fades it in. A screen
    /// that already exists is reused, so withBackGround and showLogos affect only the first
    /// creation.
    /// </summary>
    public static IEnumerator ShowLoadingScreen(bool withBackGround = true, bool instant = false, bool showLogos = false) {

        if (SettingsService.Instance.LoadingScreen == null) {

            // Parented to the dedicated LoadingCanvas rather than to the main canvas anchor that
            // SpawnGUI uses by default.
            SettingsService.Instance.LoadingScreen = GUIUtilities.SpawnGUI(GUIManager.Instance.PrefabLib.LoadingBar, true, SettingsService.Instance.LoadingCanvas.transform);

            LoadingScreenControl control = SettingsService.Instance.LoadingScreen.GetComponent<LoadingScreenControl>();
            control.SetBackGround(withBackGround);
            if (showLogos)
                control.ShowLogos();
        }

        // With instant set, the duration is 0. FadeCanvasGroup then skips its loop and sets alpha
        // straight to 1, with no division by zero.
        yield return FadeCanvasGroup(0, 1, SettingsService.Instance.LoadingScreen.GetComponent<CanvasGroup>(), instant ? 0f : 1.5f);
    }

    /// <summary>
    /// Fades the existing loading screen out over 0.15 seconds before handing it to DestroyGUI, so
    /// it disappears smoothly instead of vanishing.
    /// </summary>
    public static IEnumerator HideLoadingScreen(bool displayChangelog = false) {

        if (SettingsService.Instance.LoadingScreen != null) {
            yield return FadeCanvasGroup(1, 0, SettingsService.Instance.LoadingScreen.GetComponent<CanvasGroup>(), 0.15f);
            GUIUtilities.DestroyGUI(SettingsService.Instance.LoadingScreen);
        }

        // Runs whether or not a loading screen existed, so the changelog button is always set to
        // displayChangelog.
        VersionDisplayer.ToggleChangelogButton(displayChangelog);
    }

    #endregion

    /// <summary>
    /// Flashes the text red three times, 0.1 seconds on and 0.1 seconds off, for 0.6 seconds in
    /// total. The colour is read again at the start of each cycle and put back after each red
    /// phase.
    /// </summary>
    public static IEnumerator TextBlink(TextMeshProUGUI text) {
        int index = 3;
        while (index > 0) {
            Color currentColor = text.color;
            text.color = Color.red;
            yield return new WaitForSeconds(0.1f);

            text.color = currentColor;
            yield return new WaitForSeconds(0.1f);
            ;
            index--;
        }
    }

    /// <summary>
    /// Instantiates the prefab under ParentTransform, or under the main canvas anchor when none is
    /// given. It writes Text into the first TextMeshProUGUI found in the children, and sets the
    /// active state last, so the text is filled in even for objects spawned inactive.
    /// </summary>
    public static GameObject SpawnGUI(GameObject spawnableGUI, bool isActiveOnSpawn = true, Transform ParentTransform = null, string Text = null) {
        if (ParentTransform == null) {
            ParentTransform = GUIManager.Instance.RefLib.MainCanvasAnchor.transform;
        }
        GameObject spawnGUI = MonoBehaviour.Instantiate(spawnableGUI, ParentTransform);
        TextMeshProUGUI textMeshProUGUI = spawnGUI.GetComponentInChildren<TextMeshProUGUI>();
        if (textMeshProUGUI != null && Text != null) {
            textMeshProUGUI.text = Text;
        }

        spawnGUI.SetActive(isActiveOnSpawn);

        return spawnGUI;
    }

    /// <summary>
    /// Extension that runs action on go and on every descendant. GetComponentsInChildren with true
    /// includes the root and inactive children. A null go calls nothing.
    /// </summary>
    public static void RunOnChildrenRecursive(this GameObject go, System.Action<GameObject> action) {
        if (go == null)
            return;
        else {
            foreach (Transform traChild in go.GetComponentsInChildren<Transform>(true))
                action(traChild.gameObject);
        }
    }

    /// <summary>
    /// Three-state switch for ToggleGUI: force on, force off, or invert.
    /// </summary>
    public enum toggle {
        TRUE, FALSE, TOGGLE
    }

    public static void ToggleGUI(GameObject targetGUI, toggle toggle = toggle.TOGGLE) {
        switch (toggle) {
            case toggle.TRUE:
                targetGUI.SetActive(true);
                break;
            case toggle.FALSE:
                targetGUI.SetActive(false);
                break;
            case toggle.TOGGLE:
                // TOGGLE reads activeInHierarchy. An object that is active itself but sits under
                // an inactive parent counts as inactive here, so it is set active.
                targetGUI.SetActive(!targetGUI.activeInHierarchy);
                break;
        }
    }

    /// <summary>
    /// Hands the object to Pool.Destroy. DestroyAfterSeconds, SqueezeReplace and HideLoadingScreen
    /// all go through this method.
    /// </summary>
    public static void DestroyGUI(GameObject targetGUI) {
        Pool.Destroy(targetGUI);
        targetGUI = null;
    }

    /// <summary>
    /// Same as SpawnGUI, but the parent is required and no text is written.
    /// </summary>
    public static GameObject SpawnGUIAttachedMesh(GameObject spawnableGUI, Transform ParentTransform, bool isActiveOnSpawn = true) {
        GameObject spawnGUI = MonoBehaviour.Instantiate(spawnableGUI, ParentTransform);

        spawnGUI.SetActive(isActiveOnSpawn);

        return spawnGUI;
    }

    /// <summary>
    /// Easing curves that StepStyle applies to the 0..1 time fraction of the tween coroutines.
    /// </summary>
    public enum LerpStyle {
        none,
        linear,
        smootherStep,
        exponential,
        easeIn,
        easeOut,
    }

    /// <summary>
    /// Maps a linear fraction t to an eased one. Worked values at t = 0.5: linear 0.5, smootherStep
    /// 0.5, exponential 0.25, easeOut sin(π/4) ≈ 0.707, easeIn 1 − cos(π/4) ≈ 0.293. Every style
    /// maps 0 to 0 and 1 to 1 except none, which returns 1 at once, so the target is reached on the
    /// first frame.
    /// </summary>
    private static float StepStyle(GUIUtilities.LerpStyle style, float t) {
        switch (style) {
            case GUIUtilities.LerpStyle.linear:
                return t;
            case GUIUtilities.LerpStyle.smootherStep:
                // 6t⁵ − 15t⁴ + 10t³ in nested form. Its first and second derivatives are zero at
                // both ends, so the motion starts and stops without a jolt.
                return t * t * t * (t * (6f * t - 15f) + 10f);
            case GUIUtilities.LerpStyle.easeOut:
                return Mathf.Sin(t * Mathf.PI * 0.5f);
            case GUIUtilities.LerpStyle.easeIn:
                return 1 - Mathf.Cos(t * Mathf.PI * 0.5f);
            case GUIUtilities.LerpStyle.exponential:
                return t * t;
            case GUIUtilities.LerpStyle.none:
            default:
                return 1;
        }
    }

    /// <summary>
    /// Moves a RectTransform from its current localPosition to newLocalPosition. If duration is 0
    /// or less, the loop never runs and the object stays where it is.
    /// </summary>
    public static IEnumerator LerpObject(GameObject gO, float duration, Vector3 newLocalPosition, GUIUtilities.LerpStyle style) {
        float lerpTime = duration;
        float currentLerpTime = 0;

        Vector3 startPosition = gO.GetComponent<RectTransform>().localPosition;
        var rectTransform = gO.GetComponent<RectTransform>();
        while (currentLerpTime < lerpTime) {
            currentLerpTime += Time.deltaTime;
            // Clamping makes the last frame use t = 1 exactly. With duration 0.5 and timer steps
            // of 0.45 then 0.52, the second step is cut to 0.5, so the object lands on the target.
            if (currentLerpTime > lerpTime) {
                currentLerpTime = lerpTime;
            }

            float t = currentLerpTime / lerpTime;
            t = StepStyle(style, t);
            rectTransform.localPosition = Vector3.Lerp(startPosition, newLocalPosition, t);
            yield return null;
        }

    }

    /// <summary>
    /// Blinks the image by setting alpha to 0 for 0.1 seconds and then restoring it, three times,
    /// keeping r, g and b unchanged.
    /// </summary>
    public static IEnumerator AlphaBlink(Image image) {
        int index = 3;
        while (index > 0) {
            Color currentColor = image.color;
            Color blinkingColor = new Color(currentColor.r, currentColor.g, currentColor.b, 0);
            image.color = blinkingColor;
            yield return new WaitForSeconds(0.1f);

            image.color = currentColor;
            yield return new WaitForSeconds(0.1f);
            ;
            index--;
        }
    }

    /// <summary>
    /// Overload that starts from a given startPosition instead of the current one. It works through
    /// a plain Transform, so the object does not need a RectTransform.
    /// </summary>
    public static IEnumerator LerpObject(GameObject gO, float duration, Vector3 startPosition, Vector3 newPosition, GUIUtilities.LerpStyle style) {
        float timeOfTravel = duration;
        float currentTime = 0;
        var rectTransform = gO.GetComponent<Transform>();

        while (currentTime <= timeOfTravel) {
            currentTime += Time.deltaTime;


            float t = currentTime / timeOfTravel;
            t = StepStyle(style, t);
            rectTransform.localPosition = Vector3.Lerp(startPosition, newPosition, t); ;
            yield return null;
        }
    }

    /// <summary>
    /// Tweens only the sprite's alpha with smootherstep. RGB is read fresh each frame, so colour
    /// changes made elsewhere are kept. The loop also stops if the sprite is destroyed, since a
    /// destroyed Unity object compares equal to null.
    /// </summary>
    public static IEnumerator LerpSpriteAlpha(float from, float to, float time, SpriteRenderer sprite) {
        float lerpTime = time;
        float currentLerpTime = 0;
        while (currentLerpTime < lerpTime && sprite != null) {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime) {
                currentLerpTime = lerpTime;
            }

            Color alpha = sprite.color;
            float t = currentLerpTime / lerpTime;
            //See https://de.wikipedia.org/wiki/Smoothstep
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            alpha.a = Mathf.Lerp(from, to, t);
            sprite.color = alpha;
            yield return null;
        }
    }

    /// <summary>
    /// Image counterpart of LerpSpriteAlpha. The clamped timer makes the final frame set alpha
    /// exactly to `to`, and a duration of 0 or less leaves the alpha untouched.
    /// </summary>
    public static IEnumerator LerpImageAlpha(float from, float to, float time, Image image) {
        float lerpTime = time;
        float currentLerpTime = 0;
        while (currentLerpTime < lerpTime && image != null) {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime) {
                currentLerpTime = lerpTime;
            }

            Color alpha = image.color;
            float t = currentLerpTime / lerpTime;
            //See https://de.wikipedia.org/wiki/Smoothstep
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            alpha.a = Mathf.Lerp(from, to, t);
            image.color = alpha;
            yield return null;
        }
    }

    //Coroutine can only be executed on monobehaviours.. for now
    public static IEnumerator LerpTextSize(float from, float to, float time, TextMeshProUGUI text) {
        // Tweens fontSize from `from` to `to` with smootherstep, stopping early if the text object
        // is destroyed. Clamping guarantees the last frame writes exactly `to`.
        float lerpTime = time;
        float currentLerpTime = 0;
        while (currentLerpTime < lerpTime && text != null) {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime) {
                currentLerpTime = lerpTime;
            }

            float fontSize = text.fontSize;
            float t = currentLerpTime / lerpTime;
            //See https://de.wikipedia.org/wiki/Smoothstep
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            fontSize = Mathf.Lerp(from, to, t);
            text.fontSize = fontSize;
            yield return null;
        }
    }

    //coroutine can only be executed on monohbeviours not static classes.. for now
    public static IEnumerator Blur() {
        // Turns on the blur camera through CameraControl when it is inactive, enables
        // BlurOptimized, and then yields frames until about 0.17 seconds have passed.
        if (!GUIManager.Instance.RefLib.MainCamera.GetComponent<CameraControl>().BlurCamera.gameObject.activeInHierarchy) {
            GUIManager.Instance.RefLib.MainCamera.GetComponent<CameraControl>().EnableBlur();
        }
        BlurOptimized blurEffect = GUIManager.Instance.RefLib.MainCamera.GetComponent<CameraControl>().BlurCamera.gameObject.GetComponent<BlurOptimized>();
        blurEffect.enabled = true;
        float timeOfTravel = 0.17f;
        float currentLerpTime = 0;
        // The loop compares with != rather than <, so it only ends because the clamp below forces
        // currentLerpTime to equal timeOfTravel exactly.
        while (timeOfTravel != currentLerpTime) {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > timeOfTravel) {
                currentLerpTime = timeOfTravel;
            }

            yield return null;
        }
        blurEffect.enabled = true;
    }

    // warning cant be executed od non-mono classes like this
    public static IEnumerator FadeCanvasGroup(float from, float to, CanvasGroup canGroup, float duration) {
        // Fades a CanvasGroup's alpha with smootherstep. The assignment after the loop sets alpha
        // to `to` even when the loop never ran (duration 0 or less), which the instant path of
        // ShowLoadingScreen depends on.
        float lerpTime = duration;
        float currentLerpTime = 0;
        while (currentLerpTime < lerpTime && canGroup != null) {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime) {
                currentLerpTime = lerpTime;
            }

            float t = currentLerpTime / lerpTime;
            //See https://de.wikipedia.org/wiki/Smoothstep
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            canGroup.alpha = Mathf.Lerp(from, to, t);
            yield return null;
        }

        if (canGroup != null)
            canGroup.alpha = to;
    }

    /// <summary>
    /// Same fade as FadeCanvasGroup, applied to TextMeshProUGUI.alpha, including the final exact
    /// assignment when the text still exists.
    /// </summary>
    public static IEnumerator FadeText(float from, float to, TextMeshProUGUI text, float duration) {
        float lerpTime = duration;
        float currentLerpTime = 0;
        while (currentLerpTime < lerpTime && text != null) {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime) {
                currentLerpTime = lerpTime;
            }

            float t = currentLerpTime / lerpTime;
            //See https://de.wikipedia.org/wiki/Smoothstep
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            text.alpha = Mathf.Lerp(from, to, t);
            yield return null;
        }

        if (text != null)
            text.alpha = to;
    }

    /// <summary>
    /// Same fade applied only to the alpha channel of an Image. The Color struct is copied, changed
    /// and written back, because image.color returns a copy.
    /// </summary>
    public static IEnumerator FadeImage(float from, float to, Image image, float duration) {
        float lerpTime = duration;
        float currentLerpTime = 0;
        while (currentLerpTime < lerpTime && image != null) {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime) {
                currentLerpTime = lerpTime;
            }

            float t = currentLerpTime / lerpTime;
            //See https://de.wikipedia.org/wiki/Smoothstep
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            Color color = image.color;
            color.a = Mathf.Lerp(from, to, t);
            image.color = color;
            yield return null;
        }

        if (image != null) {
            Color color = image.color;
            color.a = to;
            image.color = color;
        }
    }

    /// <summary>
    /// Returns one of two fixed HTML colours, chosen by the enemy flag. Color.clear is only the
    /// starting value before parsing.
    /// </summary>
    public static Color GetEnemyOrUserColor(bool enemy = false) {
        Color color = Color.clear;

        if (!enemy)
            ColorUtility.TryParseHtmlString("#3F8DB5", out color);
        else
            ColorUtility.TryParseHtmlString("#c95656", out color);

        return color;
    }

    /// <summary>
    /// Requires an Image on the object. It enables the Image if it is disabled, then tints it with
    /// the colour from GetEnemyOrUserColor.
    /// </summary>
    public static void MarkGameObjectInEnemyOrUserColor(GameObject line, bool enemy = false) {
        if (!line.GetComponent<Image>().enabled) {
            line.GetComponent<Image>().enabled = true;
        }

        Color color = Color.clear;

        color = GetEnemyOrUserColor(enemy);

        line.GetComponent<Image>().color = color;
    }


    /// <summary>
    /// Changes the Image component in the same way as MarkGameObjectInEnemyOrUserColor. No text
    /// component is touched.
    /// </summary>
    public static void MarkGameObjectInEnemyOrUserTextColor(GameObject line, bool enemy = false) {
        if (!line.GetComponent<Image>().enabled) {
            line.GetComponent<Image>().enabled = true;
        }

        Color color = Color.clear;

        color = GetEnemyOrUserColor(enemy);

        line.GetComponent<Image>().color = color;
    }

    /// <summary>
    /// Maps a line-up status to its GameDesignData colour. Any other status value returns
    /// Color.clear.
    /// </summary>
    public static Color SetColorKickerStatusInLineUpSpecific(LineUpGUI.KickerLineUpStatus kickerStatus) {
        switch (kickerStatus) {
            case LineUpGUI.KickerLineUpStatus.Bench:
                return GameDesignData.Colors.GuiBase.Bench;
            case LineUpGUI.KickerLineUpStatus.OnField:
                return GameDesignData.Colors.GuiBase.OnField;
            case LineUpGUI.KickerLineUpStatus.Reserve:
                return GameDesignData.Colors.GuiBase.Reserve;
            case LineUpGUI.KickerLineUpStatus.Unavailable:
                return GameDesignData.Colors.GuiBase.Unavailable;
            default:
                return Color.clear;
        }
    }

    /// <summary>
    /// Lighter per-position palette. A position outside the four cases keeps Color.clear.
    /// </summary>
    public static Color GetLightColorPositionClusterSpecific(Kicker.Positions position) {
        Color color = Color.clear;

        switch (position) {
            case Kicker.Positions.Defense:
                ColorUtility.TryParseHtmlString("#B6FF7E", out color);
                break;
            case Kicker.Positions.Midfield:
                ColorUtility.TryParseHtmlString("#AFEBFF", out color);
                break;
            case Kicker.Positions.Forward:
                ColorUtility.TryParseHtmlString("#FFAFAF", out color);
                break;
            case Kicker.Positions.Goalkeeper:
                ColorUtility.TryParseHtmlString("#FFE29E", out color);
                break;
        }
        return color;
    }

    /// <summary>
    /// Extension on Kicker.Positions with a stronger palette, using the same case layout as
    /// GetLightColorPositionClusterSpecific.
    /// </summary>
    public static Color GetColorPositionClusterSpecific(this Kicker.Positions position) {
        Color color = Color.clear;

        switch (position) {
            case Kicker.Positions.Defense:
                ColorUtility.TryParseHtmlString("#90BF6E", out color);
                break;
            case Kicker.Positions.Midfield:
                ColorUtility.TryParseHtmlString("#41ADCF", out color);
                break;
            case Kicker.Positions.Forward:
                ColorUtility.TryParseHtmlString("#D84D4D", out color);
                break;
            case Kicker.Positions.Goalkeeper:
                ColorUtility.TryParseHtmlString("#F28F57", out color);
                break;
        }
        return color;
    }

    /// <summary>
    /// Only an exact match with OnMainPosition gives NoMalus. After that, the first &gt;= test that
    /// holds decides the band, so the order of the checks sets the result. Both OnSecondPosition
    /// and AllrounderTalent produce LowMalus, and anything below OnMainCluster gives HighMalus.
    /// </summary>
    public static Color GetColorPositionPreferenceMalusSpecific(float malusMultiplicator) {
        if (malusMultiplicator == GameDesignData.PositionPreferenceMalusMultiplicators.OnMainPosition) {
            return GameDesignData.Colors.GuiBase.NoMalus;
        } else if (malusMultiplicator >= GameDesignData.PositionPreferenceMalusMultiplicators.OnSecondPosition) {
            return GameDesignData.Colors.GuiBase.LowMalus;
        } else if (malusMultiplicator >= GameDesignData.PositionPreferenceMalusMultiplicators.AllrounderTalent) {
            return GameDesignData.Colors.GuiBase.LowMalus;
        } else if (malusMultiplicator >= GameDesignData.PositionPreferenceMalusMultiplicators.OnMainCluster) {
            return GameDesignData.Colors.GuiBase.MediumMalus;
        } else {
            return GameDesignData.Colors.GuiBase.HighMalus;
        }
    }

    /// <summary>
    /// The backend returns values already adjust to currency conversions.
    /// So there is no need to use this method other than previewing values on client side.
    /// Technically those preview values are only correct in an approximation, but in <see cref="GameController"/> multiplier gets replaced.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static decimal MultiplyValueByCurrency(decimal value) {
        // With currencyMultiplier 1.2, a value of 250 becomes 300. The multiplier comes from the
        // last successful ChangeCulture.
        return value * currencyMultiplier;
    }

    /// <summary>
    /// Extension shortcut that formats with the active culture and currency multiplier.
    /// </summary>
    public static string ConvertDecimalToString(this decimal value, int decimalPlaces = 0) {
        return ConvertDecimalToString(value, cultureInfo, decimalPlaces);
    }

    /// <summary>
    /// No currency multiplier is applied. In de-DE, "n" uses the culture's default decimal digits,
    /// so 1234 becomes "1.234,00"; "n0" gives "1.234".
    /// </summary>
    public static string ConvertIntToStringWithThousandSeparator(int value, bool noComma = false) {
        if (!noComma) {
            return string.Format(cultureInfo, "{0:n}", value);
        } else {
            return string.Format(cultureInfo, "{0:n0}", value);
        }
    }

    public static string ConvertIntToStringWithoutComma(this int value) {
        if (value > 999) {
            // In a custom format, a comma between digit placeholders turns on grouping with the
            // culture's separator, so 12345 becomes "12.345" in de-DE. Values of 999 or less use
            // plain ToString with the thread's culture.
            return string.Format(cultureInfo, "{0:0,000}", value);
        }
        return value.ToString();
    }

    public static string ConvertDecimalToString(decimal value, System.Globalization.CultureInfo cultureInfo, int decimalPlaces = 0) {
        // The multiplier is applied before formatting, so callers pass unconverted values. The
        // culture parameter hides the static field, and "C" plus decimalPlaces sets the symbol
        // placement and the digit count; for example, 1.5 with multiplier 2 and two places formats
        // 3.00 as currency, shown as "3,00" plus the € symbol in de-DE.
        value = MultiplyValueByCurrency(value);

        return string.Format(cultureInfo, "{0:C" + decimalPlaces + "}", value);
    }

    /// <summary>
    /// Extension shortcut that parses with the active culture.
    /// </summary>
    public static decimal ConvertCurrencyStringToDecimal(this string currencyValue) {
        return ConvertCurrencyStringToDecimal(currencyValue, cultureInfo);
    }

    /// <summary>
    /// Same result as ConvertDecimalToString with zero decimal places, using the "C0" format
    /// directly.
    /// </summary>
    public static string ConvertDecimalToStringNoCents(this decimal value) {
        value = MultiplyValueByCurrency(value);

        return value.ToString("C0", cultureInfo);
    }

    public static decimal ConvertCurrencyStringToDecimal(string currencyValue, System.Globalization.CultureInfo cultureInfo) {
        // Trim removes any of the symbol's characters from both ends, not the symbol as a whole
        // string. The parsed result is not divided by currencyMultiplier, so it stays in displayed
        // units.
        string parsedValue = currencyValue.Trim(cultureInfo.NumberFormat.CurrencySymbol.ToCharArray());
        parsedValue = parsedValue.Trim(' ');
        decimal convertedDecimal = default(decimal);
        try {
            // Only a FormatException triggers the second attempt with remapped separators. If that
            // attempt fails for any reason, 0 is returned.
            convertedDecimal = System.Convert.ToDecimal(parsedValue, cultureInfo);
        } catch (System.FormatException e) {
            Debug.Log(e.Message);
            // needed because device might not be as the given cultureInfo
            parsedValue = ReplaceCurrencySeparatorWithNumberSeparator(parsedValue, cultureInfo);
            try {
                convertedDecimal = System.Convert.ToDecimal(parsedValue, cultureInfo);
            } catch (System.Exception ee) {
                Debug.Log(ee.Message);
                convertedDecimal = default(decimal);
            }
        }

        return convertedDecimal;
    }

    /// <summary>
    /// needed because device might not be as the given cultureInfo
    /// </summary>
    /// <param name="currencyString"></param>
    /// <param name="cultureInfo"></param>
    /// <returns></returns>
    private static string ReplaceCurrencySeparatorWithNumberSeparator(string currencyString, System.Globalization.CultureInfo cultureInfo) {
        // Walks the string and rewrites each currency decimal separator to the number decimal
        // separator, and each currency group separator to the number group separator. The decimal
        // separator is tested first, so when both separators are the same string it is treated as
        // decimal. Multi-character separators skip ahead by their length. For cultures whose
        // currency and number separators match, the output equals the input.
        string currencyDecimalSeperator = cultureInfo.NumberFormat.CurrencyDecimalSeparator;
        string currencyGroupSeparator = cultureInfo.NumberFormat.CurrencyGroupSeparator;
        string numberDecimalSeparator = cultureInfo.NumberFormat.NumberDecimalSeparator;
        string numberGroupSeparator = cultureInfo.NumberFormat.NumberGroupSeparator;

        string resultingString = "";
        for (int i = 0; i < currencyString.Length; i++) {
            if (currencyString.Substring(i, currencyDecimalSeperator.Length) == currencyDecimalSeperator) {
                resultingString += numberDecimalSeparator;
                i += currencyDecimalSeperator.Length - 1;
            } else if (currencyString.Substring(i, currencyGroupSeparator.Length) == currencyGroupSeparator) {
                resultingString += numberGroupSeparator;
                i += currencyGroupSeparator.Length - 1;
            } else {
                resultingString += currencyString[i];
            }
        }
        return resultingString;
    }

    public static string ConvertDecimalToStringWithoutFloatingPointNumbers(decimal value) {
        // Formats with zero decimal places via ConvertDecimalToString, keeps the text before the
        // first comma, and appends the fourth character after that comma when the following
        // segment is longer than three characters.
        string currencyString = ConvertDecimalToString(value);
        string[] arraySplit = currencyString.Split(',');
        string valueWithoutFloatingPointNumbers = arraySplit[0];
        if (arraySplit.Length > 1 && arraySplit[1].Length > 3) {
            valueWithoutFloatingPointNumbers += arraySplit[1][3];
        }
        return valueWithoutFloatingPointNumbers;
    }

    /// <summary>
    /// Rounds decimal value that only first two numbers matter for accuracy
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static decimal GetCustomRoundedDecimal(decimal value) {
        // Divides by 10 until the value is 100 or less, counting the steps, rounds to a whole
        // number, then multiplies back. For example, 12345 goes to 12.345 after 3 steps, rounds to
        // 12, and returns 12000, while 1567 becomes 16000. Values of 100 or less are only rounded,
        // so 42.6 returns 43. Mathf.Round sends .5 to the even neighbour, so 12.5 gives 12.
        decimal testValue = value;
        int exp = 0;
        while (testValue > 100) {
            testValue /= 10;
            exp++;
        }

        testValue = (decimal)Mathf.Round((float)testValue);
        testValue *= (decimal)Mathf.Pow(10, exp);

        return testValue;
    }

    /// <summary>
    /// Null returns null. For strings longer than one character, only the first is uppercased with
    /// the current culture. An empty or one-character string goes through ToUpper, so "" stays "".
    /// </summary>
    public static string FirstLetterToUpper(string input) {
        if (input == null) return null;
        if (input.Length > 1)
            return char.ToUpper(input[0]) + input.Substring(1);

        return input.ToUpper();
    }

    public static IEnumerator Move(Transform toBeMoved, float x, float y, float speedModifier = 1.0f) {
        // The two-argument Vector3 constructor sets z to 0, so the destination always has local z
        // = 0.
        Vector3 destination = new Vector3(toBeMoved.localPosition.x + x, toBeMoved.localPosition.y + y);
        while (toBeMoved.localPosition != destination) {
            // Each frame closes a fraction, speedModifier × deltaTime, of the remaining gap, so
            // the approach slows down as it nears the target. The loop ends only when Unity's
            // approximate Vector3 equality holds. The yielded Vector3 counts as an ordinary value,
            // so Unity resumes on the next frame.
            yield return toBeMoved.localPosition = Vector3.Lerp(toBeMoved.localPosition, destination, speedModifier * Time.deltaTime);
        }
    }

    public static IEnumerator LerpMove(Transform toBeMoved, float deltaX, float deltaY, float deltaZ, float duration, LerpStyle lerpStyle = LerpStyle.linear) {
        // Packs the three deltas into a Vector3 and returns the other overload's iterator
        // directly, so nothing runs until iteration begins.
        return LerpMove(toBeMoved, new Vector3(deltaX, deltaY, deltaZ), duration, lerpStyle);
    }

    /// <summary>
    /// Moves in world space by delta from the position at the start. A null transform ends at once,
    /// and a duration of 0 or less moves nothing.
    /// </summary>
    public static IEnumerator LerpMove(Transform toBeMoved, Vector3 delta, float duration, LerpStyle lerpStyle = LerpStyle.linear) {
        if (toBeMoved != null) {
            Vector3 startPosition = toBeMoved.position;
            Vector3 targetPosition = toBeMoved.position + delta;

            float currentLerpTime = 0;
            while (currentLerpTime < duration) {
                currentLerpTime += Time.deltaTime;
                if (currentLerpTime > duration) {
                    currentLerpTime = duration;
                }

                float t = currentLerpTime / duration;
                t = StepStyle(lerpStyle, t);
                toBeMoved.position = Vector3.Lerp(startPosition, targetPosition, t);
                yield return null;
            }
        }
    }

    /// <summary>
    /// Local-space counterpart of LerpMove. It has no null check, so toBeMoved must exist when the
    /// coroutine starts.
    /// </summary>
    public static IEnumerator LerpMoveLocal(Transform toBeMoved, Vector3 delta, float duration, LerpStyle lerpStyle = LerpStyle.linear) {
        Vector3 startPosition = toBeMoved.localPosition;
        Vector3 targetPosition = toBeMoved.localPosition + delta;

        float currentLerpTime = 0;
        while (currentLerpTime < duration) {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > duration) {
                currentLerpTime = duration;
            }

            float t = currentLerpTime / duration;
            t = StepStyle(lerpStyle, t);
            toBeMoved.localPosition = Vector3.Lerp(startPosition, targetPosition, t);
            yield return null;
        }
    }

    public static IEnumerator DestroyAfterSeconds(GameObject gameObject, float waitDuration) {
        // WaitForSeconds uses scaled time, so a timeScale of 0 delays the destruction
        // indefinitely.
        yield return new WaitForSeconds(waitDuration);
        DestroyGUI(gameObject);
    }

    public static IEnumerator SetActiveAfterSeconds(GameObject gameObject, bool value, float waitDuration) {
        yield return new WaitForSeconds(waitDuration);
        // The check covers objects destroyed elsewhere during the wait.
        if (gameObject != null)
            gameObject.SetActive(value);
    }

    /// <summary>
    /// Cross-fades two rects inside a reference area. Each frame, GetPartOfRect gets fraction 1 − t
    /// in squeezeDirection for the disappearing rect and t in the inverse direction for the
    /// appearing one, so the two always sum to 1; at t = 0.25 they get 0.75 and 0.25. Rect is a
    /// struct, so the area is fixed when the coroutine starts.
    /// </summary>
    public static IEnumerator SqueezeReplace(Rect worldSpaceReferenceRect, RectTransform disappearingRect, RectTransform appearingRect, float duration, Direction4 squeezeDirection, LerpStyle lerpStyle = LerpStyle.linear, bool isDisappearingRectToBeDestroyed = false) {
        Rect worldSpaceRect = worldSpaceReferenceRect;

        float currentLerpTime = 0;
        while (currentLerpTime < duration) {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > duration) {
                currentLerpTime = duration;
            }

            float t = currentLerpTime / duration;
            t = StepStyle(lerpStyle, t);
            disappearingRect.FitIntoRectWithScaling(worldSpaceRect.GetPartOfRect(squeezeDirection, 1 - t));
            appearingRect.FitIntoRectWithScaling(worldSpaceRect.GetPartOfRect(squeezeDirection.GetInverse(), t));
            yield return null;
        }

        if (isDisappearingRectToBeDestroyed) {
            DestroyGUI(disappearingRect.gameObject);
        }
    }

    /// <summary>
    /// Tweens localScale from its starting value and ends exactly on newLocalScale because of the
    /// clamp. The loop stops early if the RectTransform is destroyed.
    /// </summary>
    public static IEnumerator LerpScale(RectTransform rectTransform, Vector3 newLocalScale, float duration, LerpStyle lerpStyle = LerpStyle.linear) {
        float currentLerpTime = 0;
        Vector3 startScale = rectTransform.localScale;
        while (currentLerpTime < duration && rectTransform != null) {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > duration) {
                currentLerpTime = duration;
            }
            float t = currentLerpTime / duration;
            t = StepStyle(lerpStyle, t);
            rectTransform.localScale = Vector3.Lerp(startScale, newLocalScale, t);
            yield return null;
        }
    }

    /// <summary>
    /// Each colour left null keeps the button's current value, and colorMultiplier is set to 1. The
    /// block is built new and assigned back, because btn.colors returns a copy.
    /// </summary>
    public static void RecolorButton(Button btn, Color? nCol = null, Color? hCol = null, Color? pCol = null, Color? sCol = null, Color? dCol = null) {
        ColorBlock b = btn.colors;
        ColorBlock changes = new ColorBlock {
            colorMultiplier = 1,
            normalColor = nCol ?? b.normalColor,
            highlightedColor = hCol ?? b.highlightedColor,
            pressedColor = pCol ?? b.pressedColor,
            selectedColor = sCol ?? b.selectedColor,
            disabledColor = dCol ?? b.disabledColor,
        };
        btn.colors = changes;
    }

    /// <summary>
    /// Treats two colours as equal when the sums of their r, g and b differ by less than the
    /// threshold. Alpha and hue are ignored, so pure red and pure green, each with a sum of 1,
    /// count as equal.
    /// </summary>
    private class ThresholdColorComparer : IEqualityComparer<Color> {
        private float _threshold;
        public ThresholdColorComparer(float threshold) {
            this._threshold = threshold;
        }

        public bool Equals(Color c1, Color c2) {
            // With the threshold 15/255 ≈ 0.059 used below, grey (0.5, 0.5, 0.5) and (0.52, 0.5,
            // 0.5) differ by 0.02 and match.
            return _threshold > Mathf.Abs(c1.r + c1.g + c1.b - (c2.r + c2.g + c2.b));
        }

        public int GetHashCode(Color obj) {
            return obj.GetHashCode();
        }
    }

    public static Color ExtractMainColorWithComparer(Texture2D texture) {
        // Index 0 is the most frequent opaque colour. A texture with no pixel of alpha above 0.9
        // yields an empty array, and indexing it throws.
        return ExtractMainColors(texture, 1)[0];
    }

    /// <summary>
    /// Picks the most frequent opaque colour, skipping near-white colours whose channels are all
    /// above 0.9. Because of the strict &gt;, ties keep the colour enumerated first. With no
    /// candidate, the result is default(Color), which is transparent black.
    /// </summary>
    public static Color ExtractMainColor(Texture2D texture) {
        Dictionary<Color, int> histogram = GetHistogram(texture);

        int count = 0;
        Color result = default(Color);
        foreach (KeyValuePair<Color, int> pair in histogram) {
            if (pair.Value > count) {
                if (!(pair.Key.r > 0.9 && pair.Key.g > 0.9 && pair.Key.b > 0.9)) {
                    count = pair.Value;
                    result = pair.Key;
                }
            }
        }
        return result;
    }

    public static Color[] ExtractMainColors(Texture2D texture, int returnColorCount) {
        List<System.Tuple<Color, int>> sortedHistogram = SortHistogram(GetHistogram(texture));

        // no more colors than in histogram
        List<Color> colors = new List<Color>(Mathf.Min(returnColorCount, sortedHistogram.Count));

        // variance of colors, that are basically the same
        var colorComparer = new ThresholdColorComparer(15f / 255f);

        // fill colors with distinct colors
        for (int i = 0; i < sortedHistogram.Count && colors.Count < returnColorCount; i++) {
            Color currentColor = sortedHistogram[i].Item1;

            // Contains tests each colour already picked with the threshold comparer. Since the
            // list is sorted by count, a frequent colour blocks any less frequent near-match, and
            // the result can be shorter than returnColorCount.
            if (!colors.Contains(currentColor, colorComparer)) {
                colors.Add(currentColor);
            }
        }

        return colors.ToArray();
    }

    /// <summary>
    /// Clamps a parsed number into 1..99, so "0" and "-5" give "1" and "150" gives "99". Text that
    /// int.TryParse rejects, including empty strings and numbers too large for int, returns "".
    /// </summary>
    public static string ValidateSquadNumberInput(string input) {
        if (int.TryParse(input, out int squadNumber)) {

            squadNumber = Mathf.Max(1, Mathf.Min(squadNumber, 99));
            return squadNumber.ToString();
        } else {
            return "";
        }
    }

    /// <summary>
    /// Copies the histogram into tuples and sorts them by pixel count, largest first, because the
    /// comparison puts v2 before v1. List.Sort is not stable, so equal counts can come out in any
    /// order.
    /// </summary>
    private static List<System.Tuple<Color, int>> SortHistogram(Dictionary<Color, int> histogram) {
        List<System.Tuple<Color, int>> sortedList = new List<System.Tuple<Color, int>>(histogram.Count);

        foreach (KeyValuePair<Color, int> pair in histogram) {
            sortedList.Add(new System.Tuple<Color, int>(pair.Key, pair.Value));
        }

        sortedList.Sort((System.Tuple<Color, int> v1, System.Tuple<Color, int> v2) => v2.Item2.CompareTo(v1.Item2));

        return sortedList;
    }

    private static Dictionary<Color, int> GetHistogram(Texture2D texture) {
        // GetPixels needs a CPU-readable texture.
        Color[] pixels = texture.GetPixels();

        Dictionary<Color, int> histogram = new Dictionary<Color, int>();
        foreach (Color pixel in pixels) {
            // Only pixels with alpha above 0.9 are counted. Keys are exact float colours, so
            // shades that differ slightly are counted separately.
            if (pixel.a > 0.9) {
                if (histogram.ContainsKey(pixel)) {
                    histogram[pixel]++;
                } else {
                    histogram[pixel] = 1;
                }
            }
        }
        return histogram;
    }

    private static string GetShortenedCurrencyString(decimal dec, int power, int decimalPlaces = 0) {
        // Divides by 10^power and formats with "N" in the thread's culture rather than
        // cultureInfo; for example, 2500000 with power 6 and one place gives 2.5, shown with the
        // thread culture's separators.
        return (dec / (decimal)System.Math.Pow(10, power)).ToString("N" + decimalPlaces);
    }

    public static string GetCurrencyoTokenNumberString(decimal dec, int decimalPlaces = 0, bool currencySymbol = true) {
        // Applies the currency multiplier, then chooses the largest unit the value reaches. The
        // thousand unit starts at 10000, so 9999 is printed in full, while 2345678 with one place
        // becomes "2.3" plus the Million token.
        dec = MultiplyValueByCurrency(dec);

        string result = "";
        if (dec >= (decimal)System.Math.Pow(10, 18)) {
            result = dec.ToString("N" + decimalPlaces);
            Debug.LogError("Value over Quintillion. Are you sure this amount is right?");
        } else if (dec >= (decimal)System.Math.Pow(10, 15)) {
            result = GetShortenedCurrencyString(dec, 15, decimalPlaces) + " " + SettingsService.GetLocalizedToken("QuadTrillion"); ;
        } else if (dec >= (decimal)System.Math.Pow(10, 12)) {
            result = GetShortenedCurrencyString(dec, 12, decimalPlaces) + " " + SettingsService.GetLocalizedToken("Trillion");
        } else if (dec >= (decimal)System.Math.Pow(10, 9)) {
            result = GetShortenedCurrencyString(dec, 9, decimalPlaces) + " " + SettingsService.GetLocalizedToken("Billion");
        } else if (dec >= (decimal)System.Math.Pow(10, 6)) {
            result = GetShortenedCurrencyString(dec, 6, decimalPlaces) + " " + SettingsService.GetLocalizedToken("Million");
        } else if (dec >= 10000) {
            result = GetShortenedCurrencyString(dec, 3, decimalPlaces) + " " + SettingsService.GetLocalizedToken("Thousand");
        } else {
            result = dec.ToString("N" + decimalPlaces);
        }

        // The symbol comes from the active cultureInfo and is appended after a space, whatever the
        // culture's own symbol placement.
        result += currencySymbol ? " " + cultureInfo.NumberFormat.CurrencySymbol : "";

        return result;
    }

    public static string GetFormattedNumber(double dec) {
        // Formats with the thread's culture, then inserts '.' every three characters from the
        // right when the text is longer than four characters. 1234 stays "1234" and 12345 becomes
        // "12.345".
        var minInput = dec.ToString();
        List<char> fuAmount = minInput.ToList();
        if (fuAmount.Count > 4) {
            // Inserting at i does not shift the characters to its left, so stepping i down by 3
            // stays on the right positions. For "1234567": i = 4 gives "1234.567", i = 1 gives
            // "1.234.567", and i = −2 stops.
            int i = fuAmount.Count() - 3;
            while (i > 0) {
                fuAmount.Insert(i, '.');
                i -= 3;
            }
            minInput = new string(fuAmount.ToArray());
        }

        return minInput;
    }

    /// <summary>
    /// Maps the absolute power 3, 6, 9, 12 or 15 to a localized unit word; any other value,
    /// including 0, returns "". A negative power adds a TextMesh Pro superscript −1, so −6 gives
    /// the Million token followed by "&lt;sup&gt;-1&lt;/sup&gt;".
    /// </summary>
    public static string DecimalPowerToString(int decimalPower) {
        string result;
        string defaultNegativeText = " <sup>-1</sup>";
        switch (System.Math.Abs(decimalPower)) {
            case 3:
                result = SettingsService.GetLocalizedToken("Thousand");
                break;
            case 6:
                result = SettingsService.GetLocalizedToken("Million");
                break;
            case 9:
                result = SettingsService.GetLocalizedToken("Billion");
                break;
            case 12:
                result = SettingsService.GetLocalizedToken("Trillion");
                break;
            case 15:
                result = SettingsService.GetLocalizedToken("Quadrillion");
                break;
            default:
                return "";
        }

        if (System.Math.Sign(decimalPower) == -1) {
            result += defaultNegativeText;
        }

        return result;
    }

}
