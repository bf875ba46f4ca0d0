using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

/// <summary>
/// Drives the kit preview and the saved profile kits: every public edit changes the active jersey
/// (Home or Away by Target), refreshes the renderer materials and writes both kits back to the
/// profile.
/// </summary>
public class JerseyControl : MonoBehaviour {
	[HideInInspector]
	public JerseyHolder CurrentJerseys;

	[HideInInspector]
	public JerseyHolder InitialJerseys;

	/// <summary>
	/// The six renderers below are what ApplyColorToMaterial and GetClothTarget write into; socks
	/// and shoes have a left and a right renderer that always get the same values.
	/// </summary>
	public Renderer KickerJersey; //Stores the Renderer for the jersey. Useful for making the jersey material for the jersey.

	public Renderer KickerLeftLegShoes; //Stores the Renderer for the left shoe. Useful for making the jersey material for the left shoe.

	public Renderer KickerLeftLegSocks; //Stores the Renderer for the left sock. Useful for making the jersey material for the left sock.

	public Renderer KickerRightLegShoes; //Stores the Renderer for the right shoe. Useful for making the jersey material for the right shoe.

	public Renderer KickerRightLegSocks; //Stores the Renderer for the right sock. Useful for making the jersey material for the right sock.

	public Renderer KickerShorts; //Stores the Renderer for the shorts. Useful for making the jersey material for the shorts.

	private TargetType _target;

	[Space] public JerseyCameraControl CameraControl;

	[HideInInspector] public ClothingType ClothColorPicker = ClothingType.Jersey;

	[HideInInspector] public JerseyUtilities JerseyUtils;

	[HideInInspector] public UnityEvent onColorChange; //The event that fires when the jersey color is changed.

	[HideInInspector] public UnityEvent onTextureChange;

	/// <summary>
	/// One entry per cloth type, holding the pattern texture currently on that cloth, so an
	/// unchanged pattern is not loaded again and a replaced one can be destroyed.
	/// </summary>
	private readonly Dictionary<ClothingType, AppliedTexture> appliedTextures = new Dictionary<ClothingType, AppliedTexture>();

	[HideInInspector]
	public TargetType Target {
		get {
			return _target;
		}
		// Switching Home/Away repaints immediately, so the preview always shows the kit that edits
		// will go to.
		set {
			_target = value;
			UpdateMaterials();
		}
	}

	public JerseyUser GetActiveJersey() {
		return Target == TargetType.Home ? CurrentJerseys.HomeJersey : CurrentJerseys.AwayJersey;
	}

	/// <summary>
	///     Randomizes all jersey parts, both colors and patterns.
	/// </summary>
	public void RandomizeAll() {
		RandomizeColors();
		SetRandomPatternIDs();
		UpdateMaterials();
		SaveJersey();
	}

	/// <summary>
	///     Resets the color ID's of the provided cloth to the ID they had when the jersey was initialized.
	/// </summary>
	/// <param name="target">Home or away jersey</param>
	/// <param name="cloth">Cloth of jersey to reset. Can be Base if you wish to reset the design.</param>
	public void ResetJerseyColor(TargetType target, ClothingType cloth) {
		// Jerseys and initial to be reset.
		JerseyUser activeJersey = target == TargetType.Home ? CurrentJerseys.HomeJersey : CurrentJerseys.AwayJersey;
		// Relies on InitialJerseys being set by SetUpJerseyControl; before that call this would
		// read from a null holder.
		JerseyUser initialJersey = target == TargetType.Home ? InitialJerseys.HomeJersey : InitialJerseys.AwayJersey;
		switch (cloth) {
			case ClothingType.Jersey:
				activeJersey.JerseyColorID = initialJersey.JerseyColorID;
				break;
			case ClothingType.Shorts:
				activeJersey.ShortsColorID = initialJersey.ShortsColorID;
				break;
			case ClothingType.Socks:
				activeJersey.SocksColorID = initialJersey.SocksColorID;
				break;
			case ClothingType.Shoes:
				activeJersey.ShoesColorID = initialJersey.ShoesColorID;
				break;
			case ClothingType.Base:
				activeJersey.BaseColorID = initialJersey.BaseColorID;
				break;
		}

		onColorChange.Invoke();
		// Update material with new Jersey data. 
		UpdateMaterials();
		SaveJersey();
	}

	/// <summary>
	///     Resets the jersey to its original state.
	/// </summary>
	public void ResetJerseyFull(TargetType? targetType = null) {
		// With no target both kits go back to their initial values; with a target only that kit
		// does, as a copy, so later edits never change the initial values.
		if (targetType == null) {
			CurrentJerseys = new JerseyHolder(InitialJerseys);
		} else {
			if (targetType == TargetType.Home) {
				CurrentJerseys.HomeJersey = new JerseyHolder(InitialJerseys).HomeJersey;
			} else if (targetType == TargetType.Away) {
				CurrentJerseys.AwayJersey = new JerseyHolder(InitialJerseys).AwayJersey;
			}
		}

		onColorChange.Invoke();
		// Update material with new Jersey data. 
		UpdateMaterials();
		SaveJersey();
	}

	/// <summary>
	///     Resets the pattern ID's for the provided cloth to its defaults.
	/// </summary>
	/// <param name="target">Home or away Jersey</param>
	/// <param name="cloth">Cloth of jersey to set set. Base is not in use here.</param>
	public void ResetJerseyPatterns(TargetType target, ClothingType cloth) {
		// Jerseys and initial to be reset.
		JerseyUser activeJersey = target == TargetType.Home ? CurrentJerseys.HomeJersey : CurrentJerseys.AwayJersey;
		JerseyUser initialJersey = target == TargetType.Home ? InitialJerseys.HomeJersey : InitialJerseys.AwayJersey;
		// Base has no pattern, so passing it leaves the kit unchanged but still repaints and
		// saves.
		switch (cloth) {
			case ClothingType.Jersey:
				activeJersey.JerseyPattern = initialJersey.JerseyPattern;
				break;
			case ClothingType.Shorts:
				activeJersey.ShortsPattern = initialJersey.ShortsPattern;
				break;
			case ClothingType.Socks:
				activeJersey.SocksPattern = initialJersey.SocksPattern;
				break;
			case ClothingType.Shoes:
				activeJersey.ShoesPattern = initialJersey.ShoesPattern;
				break;
		}

		// Update material with new Jersey data. 
		UpdateMaterials();
		SaveJersey();
	}

	/// <summary>
	///     Saves the jersey to profile data.
	/// </summary>
	public void SaveJersey() {
		// Slot 0 of the current user's entry holds the home kit and slot 1 the away kit. The
		// holder's JerseyUser objects are stored directly, so later edits to CurrentJerseys go
		// through the same objects.
		GameManager.Instance.Data.UserJerseys[GameManager.Instance.GetCurrentUser()][0] = CurrentJerseys.HomeJersey;
		GameManager.Instance.Data.UserJerseys[GameManager.Instance.GetCurrentUser()][1] = CurrentJerseys.AwayJersey;
	}

	/// <summary>
	///     Sets a new color ID on the jersey.
	/// </summary>
	/// <param name="target">Cloth to change.</param>
	/// <param name="colorID">New color ID.</param>
	public void SetColorID(ClothingType target, int colorID) {
		JerseyUser activeJersey = GetActiveJersey();
		// colorID is not range checked here; it is later used as an index into
		// UserSelectableColors.Colors, so an out-of-range ID throws when materials update.
		switch (target) {
			case ClothingType.Jersey:
				activeJersey.JerseyColorID = colorID;
				break;
			case ClothingType.Shorts:
				activeJersey.ShortsColorID = colorID;
				break;
			case ClothingType.Socks:
				activeJersey.SocksColorID = colorID;
				break;
			case ClothingType.Base:
				activeJersey.BaseColorID = colorID;
				break;
			case ClothingType.Shoes:
				activeJersey.ShoesColorID = colorID;
				break;
		}

		onColorChange.Invoke();
		UpdateMaterials();
		SaveJersey();
	}

	/// <summary>
	///     Applies a new pattern.
	/// </summary>
	/// <param name="target">Cloth to patch for</param>
	/// <param name="patternID">New pattern ID to use for the target.</param>
	public void SetPatternID(ClothingType target, int patternID) {
		JerseyUser activeJersey = GetActiveJersey();
		switch (target) {
			case ClothingType.Jersey:
				activeJersey.JerseyPattern = patternID;
				break;
			case ClothingType.Shorts:
				activeJersey.ShortsPattern = patternID;
				break;
			case ClothingType.Socks:
				activeJersey.SocksPattern = patternID;
				break;
			case ClothingType.Shoes:
				activeJersey.ShoesPattern = patternID;
				break;
		}

		UpdateMaterials();
		SaveJersey();
	}

	/// <summary>
	///     Randomizes all jersey color ID's.
	/// </summary>
	public void SetRandomColorIDs() {
		RandomizeColors();
		onColorChange.Invoke();
		UpdateMaterials();
		SaveJersey();
	}

	/// <summary>
	///     Sets up the jersey control. Called externally when the jersey scene is set up.
	/// </summary>
	public void SetUpJerseyControl(JerseyHolder coreDataJerseyHolder) {
		// Must run before UpdateMaterials, which reads colors and textures through JerseyUtils.
		JerseyUtils = SettingsService.Instance.JerseyUtils;

		// Save initial values.
		InitialJerseys = new JerseyHolder();
		// The initial kits are filled field by field into fresh objects so that edits to the
		// current kits never change the reset values or the source data.
		InitialJerseys.HomeJersey.BaseColorID = coreDataJerseyHolder.HomeJersey.BaseColorID;
		InitialJerseys.HomeJersey.JerseyColorID = coreDataJerseyHolder.HomeJersey.JerseyColorID;
		InitialJerseys.HomeJersey.ShortsColorID = coreDataJerseyHolder.HomeJersey.ShortsColorID;
		InitialJerseys.HomeJersey.SocksColorID = coreDataJerseyHolder.HomeJersey.SocksColorID;
		InitialJerseys.HomeJersey.ShoesColorID = coreDataJerseyHolder.HomeJersey.ShoesColorID;

		InitialJerseys.HomeJersey.JerseyPattern = coreDataJerseyHolder.HomeJersey.JerseyPattern;
		InitialJerseys.HomeJersey.ShortsPattern = coreDataJerseyHolder.HomeJersey.ShortsPattern;
		InitialJerseys.HomeJersey.SocksPattern = coreDataJerseyHolder.HomeJersey.SocksPattern;
		InitialJerseys.HomeJersey.ShoesPattern = coreDataJerseyHolder.HomeJersey.ShoesPattern;

		InitialJerseys.AwayJersey.BaseColorID = coreDataJerseyHolder.AwayJersey.BaseColorID;
		InitialJerseys.AwayJersey.JerseyColorID = coreDataJerseyHolder.AwayJersey.JerseyColorID;
		InitialJerseys.AwayJersey.ShortsColorID = coreDataJerseyHolder.AwayJersey.ShortsColorID;
		InitialJerseys.AwayJersey.SocksColorID = coreDataJerseyHolder.AwayJersey.SocksColorID;
		InitialJerseys.AwayJersey.ShoesColorID = coreDataJerseyHolder.AwayJersey.ShoesColorID;

		InitialJerseys.AwayJersey.JerseyPattern = coreDataJerseyHolder.AwayJersey.JerseyPattern;
		InitialJerseys.AwayJersey.ShortsPattern = coreDataJerseyHolder.AwayJersey.ShortsPattern;
		InitialJerseys.AwayJersey.SocksPattern = coreDataJerseyHolder.AwayJersey.SocksPattern;
		InitialJerseys.AwayJersey.ShoesPattern = coreDataJerseyHolder.AwayJersey.ShoesPattern;

		// Actively used jerseys, to be used in editor.
		CurrentJerseys = new JerseyHolder(InitialJerseys);
		UpdateMaterials();
	}

	/// <summary>
	///     Applies a new color to the target cloth.
	/// </summary>
	/// <param name="target">Cloth to apply color.</param>
	/// <param name="newColor">New color ID.</param>
	private void ApplyColorToMaterial(ClothingType target, int newColor) {
		// Base sets the shape color on every part, while the other cloth types only set the
		// pattern color on their own renderers.
		if (target == ClothingType.Base) {
			// Apply same color to all basic geometry.
			KickerJersey.material.SetColor("_ShapeColor", JerseyUtils.UserSelectableColors.Colors[newColor]);
			KickerShorts.material.SetColor("_ShapeColor", JerseyUtils.UserSelectableColors.Colors[newColor]);
			KickerRightLegSocks.material.SetColor("_ShapeColor",
				JerseyUtils.UserSelectableColors.Colors[newColor]);
			KickerLeftLegSocks.material.SetColor("_ShapeColor",
				JerseyUtils.UserSelectableColors.Colors[newColor]);
			KickerRightLegShoes.material.SetColor("_ShapeColor",
				JerseyUtils.UserSelectableColors.Colors[newColor]);
			KickerLeftLegShoes.material.SetColor("_ShapeColor",
				JerseyUtils.UserSelectableColors.Colors[newColor]);
		} else {
			// Apply a color
			foreach (var c in GetClothTarget(target)) {
				c.material.SetColor("_APatternColor", JerseyUtils.UserSelectableColors.Colors[newColor]);
			}
		}
	}

	/// <summary>
	///     Applies a pattern texture to a target cloth.
	/// </summary>
	/// <param name="target">Target cloth to apply to.</param>
	/// <param name="PatternID">Which pattern to apply.</param>
	private void ApplyPatternToMaterial(ClothingType target, int PatternID) {
		// A pattern is reloaded only when the cached one has a different ID. A cached entry with
		// the same ID ends the call early.
		if (appliedTextures.TryGetValue(target, out var appliedTexture)) {
			if (appliedTexture.id != PatternID) {
				if (appliedTexture.IsLoaded) {
					appliedTexture.Dispose();
				}
			} else {
				return;
			}
		}

		// The cache entry is stored before the load starts, so repeated UpdateMaterials calls
		// during the load return early instead of starting another load.
		var requested = new AppliedTexture(PatternID);
		appliedTextures[target] = requested;

		var Cloths = GetClothTarget(target);

		JerseyUtils.LoadTexture(PatternID, target, tex => {
			// Runs when the load finishes. A load replaced by a newer request is dropped.
			if (appliedTextures[target] != requested) {
				Destroy(tex);
				return;
			}
			requested.texture = tex;
			foreach (Renderer c in Cloths) {
				c.material.SetTexture("_APatternTex", tex);
			}
		});
	}

	/// <summary>
	///     Gets a pointer to the desired cloth.
	/// </summary>
	/// <param name="target">Target cloth to point to.</param>
	/// <returns>A list of renderers to target. Left and right shoes and socks target two renderers each.</returns>
	private List<Renderer> GetClothTarget(ClothingType target) {
		// Base returns an empty list, since Base is handled separately in ApplyColorToMaterial.
		var renderers = new List<Renderer>();

		switch (target) {
			case ClothingType.Jersey:
				renderers.Add(KickerJersey);
				break;
			case ClothingType.Shorts:
				renderers.Add(KickerShorts);
				break;
			case ClothingType.Socks:
				renderers.Add(KickerRightLegSocks);
				renderers.Add(KickerLeftLegSocks);
				break;
			case ClothingType.Shoes:
				renderers.Add(KickerRightLegShoes);
				renderers.Add(KickerLeftLegShoes);
				break;
		}

		return renderers;
	}

	private void OnDestroy() {
		// Destroys the loaded pattern textures so they do not outlive this component.
		foreach (var v in appliedTextures.Values) {
			v.Dispose();
		}
	}

	/// <summary>
	///     Randomizes all color choices.
	/// </summary>
	private void RandomizeColors() {
		// Random.Range with int arguments excludes the maximum, so with 12 standard colors the IDs
		// fall in 0 to 11.
		List<Color> standardColors = JerseyUtils.GetStandardColorList();
		JerseyUser currentJersey = GetActiveJersey();
		currentJersey.BaseColorID = Random.Range(0, standardColors.Count);
		currentJersey.JerseyColorID = Random.Range(0, standardColors.Count);
		currentJersey.ShortsColorID = Random.Range(0, standardColors.Count);
		currentJersey.SocksColorID = Random.Range(0, standardColors.Count);
		currentJersey.ShoesColorID = Random.Range(0, standardColors.Count);
	}

	/// <summary>
	///     Randomizes all pattern choices.
	/// </summary>
	private void SetRandomPatternIDs() {
		JerseyUser currentJersey = GetActiveJersey();
		currentJersey.JerseyPattern = JerseyUtils.GetRandomShirt();
		currentJersey.ShortsPattern = JerseyUtils.GetRandomShorts();
		currentJersey.SocksPattern = JerseyUtils.GetRandomSocks();
		currentJersey.ShoesPattern = JerseyUtils.GetRandomShoes();
	}

	/// <summary>
	///     Synchronizes the material color and patterns to ID's.
	/// </summary>
	private void UpdateMaterials() {
		// Base is applied after the per-part colors; the two write different shader properties, so
		// this order does not overwrite them.
		JerseyUser currentJersey = GetActiveJersey();
		ApplyColorToMaterial(ClothingType.Jersey, currentJersey.JerseyColorID);
		ApplyColorToMaterial(ClothingType.Shorts, currentJersey.ShortsColorID);
		ApplyColorToMaterial(ClothingType.Socks, currentJersey.SocksColorID);
		ApplyColorToMaterial(ClothingType.Shoes, currentJersey.ShoesColorID);
		ApplyColorToMaterial(ClothingType.Base, currentJersey.BaseColorID);

		ApplyPatternToMaterial(ClothingType.Jersey, currentJersey.JerseyPattern);
		ApplyPatternToMaterial(ClothingType.Shorts, currentJersey.ShortsPattern);
		ApplyPatternToMaterial(ClothingType.Socks, currentJersey.SocksPattern);
		ApplyPatternToMaterial(ClothingType.Shoes, currentJersey.ShoesPattern);
	}

	public enum ClothingType {
		Jersey,
		Shorts,
		Socks,
		Shoes,
		Base
	}

	public enum TargetType {
		Home,
		Away
	}

	/// <summary>
	/// Tracks which pattern ID a cloth has requested and the texture once it has loaded. IsLoaded
	/// stays false until the load callback sets texture.
	/// </summary>
	private class AppliedTexture : IDisposable {
		public int id;
		public Texture texture;

		public bool IsLoaded => texture != null;

		public AppliedTexture(int id) {
			this.id = id;
		}

		public void Dispose() {
			Destroy(texture);
		}
	}
}
