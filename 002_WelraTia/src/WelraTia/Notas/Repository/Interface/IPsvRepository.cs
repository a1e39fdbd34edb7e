/*
 * Fetches the Psv that matches a CPF string.
 */
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface IPsvRepository
{
    Task<Psv> GetByCpf(string cpf);
}
