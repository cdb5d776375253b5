namespace JaltaVan.Shared {
  /// <summary>
  /// Answers questions about files on disk.
  /// </summary>
  public interface IIOHelper {
    bool FileExists(string file);
  }
}
