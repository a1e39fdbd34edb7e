/*
 * Returns the INI value for a section and key, or defaultValue when the row is missing or its
 * value is null.
 */
using APIUtils.Database.Smart.Repository.Interface;

namespace APIUtils.Settings;

public class IniService(IIniRepository iniRepository) : IIniService
{
    public async Task<string> FindBySectionAndKey(string section, string key, string defaultValue)
    {
        var ini = await iniRepository.FindBySectionAndKey(section, key);
        return ini?.IniValor ?? defaultValue;
    }
}
