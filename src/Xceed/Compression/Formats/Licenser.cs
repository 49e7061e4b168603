/*
 * Keeps a process-wide list of licenses created from keys and checks it before features run.
 * Setting LicenseKey creates a license, replaces any entry for the same product and version, and
 * forwards the key to Xceed.Compression.Licenser. VerifyLicense creates a license from an empty
 * key when the list is empty outside design time. The feature overload then checks the listed
 * licenses' products and versions to decide whether compressed-stream encryption is allowed.
 */
using System;
using System.Collections.Generic;

using Xceed.Utils.Licensing;

namespace Xceed.Compression.Formats
{
  public static class Licenser
  {
    public static string LicenseKey
    {
      get
      {
        return _licenseKey;
      }
      set
      {
        if( value == null )
          throw new ArgumentNullException( "LicenseKey" );

        // The key is stored and forwarded only after CreateLicense returns, so if CreateLicense
        // throws, the previous key stays in place.
        CreateLicense( value );

        _licenseKey = value;

        Xceed.Compression.Licenser.LicenseKey = _licenseKey;
      }
    }

    internal static void VerifyLicense()
    {
      if( LicenseList.Count == 0 )
      {
        if( System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime )
        {
          CreateLicense( string.Empty );
        }
      }
    }

    internal static void VerifyLicense( FeatureID featureId )
    {
      VerifyLicense();

      // The list can only be empty here at design time, because outside design time the call above
      // either adds a license or throws.
      if( LicenseList.Count == 0 )
        return;

      string versionSpecificMessage = null;

      switch( featureId )
      {
        case FeatureID.XceedCompressedStreamEncryption:
          {
            if( !AllowXceedCompressedStreamEncryption )
              versionSpecificMessage = "XceedCompressedStream encryption feature available in Xceed Zip for .NET v3.5 or higher";

            break;
          }
      }

      if( versionSpecificMessage != null )
      {
        // This is the most recently added license, because CreateLicense always appends to the end
        // of the list.
        License lastLicense = LicenseList[ LicenseList.Count - 1 ];

        Xceed.Utils.Exceptions.ExceptionHelper.ThrowLicenseException( null, null,
          "You are using a v" + lastLicense.VersionMajor + "." + lastLicense.VersionMinor + " registered license key but are accessing the " + versionSpecificMessage + "."
        );
      }
    }

    #region Private Methods

    private static void CreateLicense( string licenseKey )
    {
      License license = CompressionFormatsLicense.CreateLicense( licenseKey, typeof( Licenser ) );

      lock( ( ( System.Collections.ICollection )LicenseList ).SyncRoot )
      {
        foreach( CompressionFormatsLicense existingLicense in LicenseList )
        {
          if( ( existingLicense.Product == license.Product )
          && ( existingLicense.VersionMajor == license.VersionMajor )
          && ( existingLicense.VersionMinor == license.VersionMinor ) )
          {
            LicenseList.Remove( existingLicense );
            // Breaking right after Remove is required, because continuing the foreach over the
            // modified list would throw InvalidOperationException.
            break;
          }
        }

        LicenseList.Add( license );
      }
    }

    internal static bool AllowXceedCompressedStreamEncryption
    {
      get
      {
        foreach( License license in LicenseList )
        {
          switch( license.Product )
          {
            case LicensedProduct.XceedZipNET:
            case LicensedProduct.XceedZipNETCF:
            case LicensedProduct.XceedFileSystemNET:
            case LicensedProduct.XceedFtpNET:
              {
                // For example, v3.4 fails because minor 4 is less than 5, while v3.5 and v4.0
                // pass. One qualifying license anywhere in the list is enough.
                if( ( license.VersionMajor > 3 )
                || ( ( license.VersionMajor == 3 ) && ( license.VersionMinor >= 5 ) ) )
                  return true;

                break;
              }
            case LicensedProduct.XceedSFtpNET:
            case LicensedProduct.XceedRealTimeZip:
            case LicensedProduct.XceedSFtpNETCF:
            case LicensedProduct.XceedRealTimeZipPhone:
              {
                if( license.VersionMajor >= 1 )
                  return true;

                break;
              }
          }
        }

        return false;
      }
    }

    private static List<License> LicenseList = new List<License>();

#pragma warning disable 164

    private static string _licenseKey = string.Empty;

#pragma warning restore 164

    #endregion Private Methods
  }
}
