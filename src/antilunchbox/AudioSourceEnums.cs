namespace antilunchbox {
  /// <summary>What an audio source does when its event fires.</summary>
  public enum AudioSourceAction {
    None = 0,
    Play = 1,
    PlayLoop = 2,
    PlayCapped = 3,
    Stop = 4,
  }

  /// <summary>The events an audio source can react to.</summary>
  public enum AudioSourceStandardEvent {
    OnStart = 0,
    OnVisible = 1,
    OnInvisible = 2,
    OnCollisionEnter = 3,
    OnCollisionExit = 4,
    OnTriggerEnter = 5,
    OnTriggerExit = 6,
    OnMouseEnter = 7,
    OnMouseClick = 8,
    OnEnable = 9,
    OnDisable = 10,
    OnCollisionEnter2D = 11,
    OnCollisionExit2D = 12,
    OnTriggerEnter2D = 13,
    OnTriggerExit2D = 14,
    OnParticleCollision = 15,
  }

  /// <summary>Where the clip to play comes from.</summary>
  public enum ClipType {
    AudioClip = 0,
    ClipFromSoundManager = 1,
    ClipFromGroup = 2,
  }
}
