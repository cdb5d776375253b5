namespace UnityStandardAssets.ImageEffects {
  /// <summary>Antialiasing methods available to the image effects.</summary>
  public enum AAMode {
    FXAA2 = 0,
    FXAA3Console = 1,
    FXAA1PresetA = 2,
    FXAA1PresetB = 3,
    NFAA = 4,
    SSAA = 5,
    DLAA = 6,
  }

  /// <summary>The screen-blending method to use when applying bloom on the screen.</summary>
  public enum BloomScreenBlendMode {
    Screen = 0,
    Add = 1,
  }

  /// <summary>Whether bloom is calculated in HDR.</summary>
  public enum HDRBloomMode {
    Auto = 0,
    On = 1,
    Off = 2,
  }

  /// <summary>Style of lens flares.</summary>
  public enum LensflareStyle34 {
    Ghosting = 0,
    Anamorphic = 1,
    Combined = 2,
  }

  /// <summary>How many settings are exposed for tweaking.</summary>
  public enum TweakMode34 {
    Basic = 0,
    Complex = 1,
  }
}
