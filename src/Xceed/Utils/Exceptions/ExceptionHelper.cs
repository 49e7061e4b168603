/*
 * Throws ArgumentOutOfRangeException or LicenseException from a single call; neither method
 * returns normally, so code after a call never runs.
 */
using System;
using System.ComponentModel;

namespace Xceed.Utils.Exceptions
{
  public static class ExceptionHelper
  {
    public static void ThrowArgumentOutOfRangeException( string paramName, object actualValue, string message )
    {
      throw new ArgumentOutOfRangeException( paramName, actualValue, message );
    }

    public static void ThrowLicenseException( Type type, object instance, string message )
    {
      throw new LicenseException( type, instance, message );
    }
  }
}
