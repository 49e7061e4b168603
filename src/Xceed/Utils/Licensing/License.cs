/*
 * Lists the products and features a licence can name, and the abstract License, whose read-only
 * product and version properties return protected fields that a derived class fills in; until then
 * they read XceedZipNET and 0.0.
 */
namespace Xceed.Utils.Licensing
{
  public enum LicensedProduct
  {
    XceedZipNET,
    XceedZipNETCF,
    XceedFileSystemNET,
    XceedFtpNET,
    XceedSFtpNET,
    XceedRealTimeZip,
    XceedSFtpNETCF,
    XceedRealTimeZipPhone
  }

  public enum FeatureID
  {
    XceedCompressedStreamEncryption
  }

  /// <summary>
  /// A licence a key grants: the product and its version.
  /// </summary>
  public abstract class License
  {
    public LicensedProduct Product
    {
      get
      {
        return m_product;
      }
    }

    public int VersionMajor
    {
      get
      {
        return m_versionMajor;
      }
    }

    public int VersionMinor
    {
      get
      {
        return m_versionMinor;
      }
    }

    protected LicensedProduct m_product;
    protected int m_versionMajor;
    protected int m_versionMinor;
  }
}
