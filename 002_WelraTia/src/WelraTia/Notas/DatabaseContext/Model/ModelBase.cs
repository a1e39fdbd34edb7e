/*
 * Base class for the table entities. Its Normalize turns null or blank input into "" unless
 * acceptNull keeps null, then cuts the value to maxLength and trims it.
 */
using System.ComponentModel.DataAnnotations;

namespace WelraTia.Notas.DatabaseContext.Model;

public class ModelBase
{
    public static string? Normalize(string? value, int maxLength, bool acceptNull = false)
    {
        if(null == value && acceptNull)
        {
            return null;
        }
        value = string.IsNullOrWhiteSpace(value) ? "" : value;
        value = value.Length > maxLength ? value.Substring(0, maxLength) : value;
        return value?.Trim();
    }
}
