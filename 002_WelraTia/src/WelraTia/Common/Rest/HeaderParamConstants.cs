/*
 * Holds the galronix-ambiente request header name so lookups share one constant.
 */
namespace WelraTia.Common.Rest;

public static class HeaderParamConstants
{
    public const string GalronixAmbiente = "galronix-ambiente";
}
