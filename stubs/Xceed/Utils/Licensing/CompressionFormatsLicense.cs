// STAND-IN. The key check of the compression formats: its algorithm can't be had here, so this
// stand-in refuses every key, the empty one included. No key passes it.
using System;
using Xceed.Utils.Exceptions;

namespace Xceed.Utils.Licensing
{
  public class CompressionFormatsLicense : License
  {
    private CompressionFormatsLicense()
    {
    }

    public static CompressionFormatsLicense CreateLicense( string licenseKey, Type type )
    {
      ExceptionHelper.ThrowLicenseException( type, null, "The license key is not valid." );
      return null;
    }
  }
}
