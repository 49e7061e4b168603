namespace Xceed.Compression
{
  /// <summary>
  /// Holds the licence key that Xceed.Compression.Formats.Licenser hands on.
  /// </summary>
  public static class Licenser
  {
    public static string LicenseKey
    {
      get
      {
        return m_licenseKey;
      }
      set
      {
        m_licenseKey = value;
      }
    }

    private static string m_licenseKey = string.Empty;
  }
}
