namespace UnityStandardAssets.Water {
  /// <summary>Rendering quality of the water.</summary>
  public enum WaterQuality {
    High = 2,
    Medium = 1,
    Low = 0,
  }
}
