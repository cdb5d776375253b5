namespace JaltaVan.Shared {
  /// <summary>
  /// Opens the folder that holds a file, showing the file.
  /// </summary>
  public interface IOpen {
    void OpenFolderToDisplayFile(string filePath);
  }
}
