/*
 * Nfl repository that extends the generic IRepository. Its lookups are keyed by series and number,
 * or by a string id, integration id or protocol. It returns whole Nfl rows, a status string,
 * DtoNotas and DtoCancelamento projections, the issuing company code and an upload-issuer flag.
 * All results except the flag may be null.
 */
using APIUtils.Database.Smart.Repository.Interface;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Repository.Interface;

public interface INflRepository : IRepository<Nfl>
{
    Task<string?> GetStatusNotaById(string id);

    Task<DtoNotas?> GetForNota(string serie, int numero);

    Task<Nfl?> GetByKey(string serie, int numero);

    Task<Nfl?> GetById(string id);

    Task<Nfl?> GetByIdIntegracao(string id);

    Task<List<Nfl>?> GetByProtocolo(string protocolo);

    Task<bool> IsEmpresaEmissoraViaUpload(string serie, int numero);

    Task<DtoCancelamento?> GetDadosCancelamento(string serie, int numero);

    Task<int?> GetEmpresaEmitenteByKey(string serie, int numero);
}
