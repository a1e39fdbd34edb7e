/*
 * Single-letter environment codes: H for homologation and P for production.
 */
namespace WelraTia.Common.Settings
{
    public static class GalronixEnvironment
    {
        public const string Homolog = "H";
        public const string Prod = "P";
    }
}
