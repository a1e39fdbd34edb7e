/*
 * Provides Truncate, which returns null or short strings unchanged and otherwise the first
 * maxLength characters: ("ABCDEF", 3) gives "ABC".
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
public class ModelBase
{
    public string Truncate(String value, int maxLength)
    {
        if (value == null || value.Length <= maxLength)
            return value;
        return value.Substring(0, maxLength);
    }
}
}
