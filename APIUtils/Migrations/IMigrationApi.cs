using Microsoft.Extensions.DependencyInjection;

namespace APIUtils.Migrations;

/// <summary>
/// O lado da API na migração do banco (DBSYNC) que <see cref="MigrationRunner"/> faz na partida:
/// nome e versão da API e o registro do resultado.
/// </summary>
public interface IMigrationApi
{
    string GetApi();
    void SetScope(IServiceScope scope);
    string GetVersion();
    Task InserirLog(string versao);
    Task InserirLogErro(string versao, string comando, string erro);
    Task InserirEmailErro(string erro);
}
