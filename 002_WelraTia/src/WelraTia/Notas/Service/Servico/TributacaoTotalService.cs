/*
 * Fills servico.TributacaoTotal with approximate federal, state and municipal tax amounts or
 * percentages, read from a stored NBS rate table. On a table miss it queries an external HTTP
 * service, stores the returned rates, and reads the table again. Each outbound call is recorded in
 * the Privinex log table whatever its outcome. It relies on CodigoNbs and IdNbs already being set
 * on the servico.
 */
using System.Globalization;
using System.Net.Http.Headers;
using System.Text.Json;
using APIUtils.ExtensionMethods;
using Microsoft.AspNetCore.WebUtilities;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Service.Interface.Servico;
using WelraTia.Notas.Util;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.Logging;

namespace WelraTia.Notas.Service.Servico
{
    using Servico = WelraTia.Notas.Model.Servico;
	public class TributacaoTotalService : ITributacaoTotalService
	{
		private readonly ITabNbsAliqRepository _tabNbsAliqRepo;
		private readonly IPrivinexRepository _privinexRepo;
		private readonly APIUtils.Database.Smart.Repository.Interface.ICntRepository _cntRepo;
		private readonly HttpClient _httpClient;
		/// <summary>
		/// Read from configuration on every access. The built-in address is used only when the
		/// Ibpt:UrlBase key is absent.
		/// </summary>
		private static string UrlBase => APIUtils.Settings.AppSettings.Configuration["Ibpt:UrlBase"] ?? "https://apidoni.ibpt.org.br/api/v1/servicos/";

		public TributacaoTotalService(ITabNbsAliqRepository tabNbsAliqRepo, IPrivinexRepository privinexRepo, APIUtils.Database.Smart.Repository.Interface.ICntRepository cntRepo, HttpClient httpClient)
		{
			_tabNbsAliqRepo = tabNbsAliqRepo;
			_privinexRepo = privinexRepo;
			_cntRepo = cntRepo;
			_httpClient = httpClient;
		}

		public async Task MontaTributacaoTotal(DtoNotas dto, Servico servico)
		{
			// Skips silently without a token, NBS code, NBS id, or a display mode that asks for
			// totals.
			if (dto.EmpRenrorio.EmpRenrorioNtIbptToken == null || string.IsNullOrEmpty(servico.CodigoNbs) || servico.IdNbs == null || !IsTotaisAproximadosValid(dto)) return;
			// The lookup is keyed by NBS id, company, state and emission date.
			var record = await _tabNbsAliqRepo.GetByFilter(servico.IdNbs.Value, dto.Emp.EmpCod, dto.Cde.CdeUfeSigla, dto.Nfl.NflDtEmissao);
			if (record == null)
			{
				// On a miss the external service is queried and its rates stored, then the lookup
				// is retried. If the call fails or returns nothing, the retry is still null and
				// TributacaoTotal stays unset.
				await AtualizaTributacaoTotal(dto, servico);
				record = await _tabNbsAliqRepo.GetByFilter(servico.IdNbs.Value, dto.Emp.EmpCod, dto.Cde.CdeUfeSigla, dto.Nfl.NflDtEmissao);
			}

			if (record == null) return;
			MontaTributacaoTotal(dto, servico, record);
		}

		private static void MontaTributacaoTotal(DtoNotas dto, Servico servico, DatabaseContext.Model.TabNbsAliq record)
		{
			// Each rate is a percentage of the gross service value. Example: Servico 1000 and a
			// national rate of 13.45 give 134.5.
			decimal? valorNacional = servico.Valor.Servico * record.TabNbsAliqNacional / 100;
			decimal? percentualNacional = record.TabNbsAliqNacional;
			decimal? valorEstadual = servico.Valor.Servico * record.TabNbsAliqEstadual / 100;
			decimal? percentualEstadual = record.TabNbsAliqEstadual;
			decimal? valorMunicipal = servico.Valor.Servico * record.TabNbsAliqMunicipal / 100;
			decimal? percentualMunicipal = record.TabNbsAliqMunicipal;

			// By-value mode drops the percentages, and by-percentage mode drops the values. Any
			// other mode keeps both.
			switch (dto.EmpRenrorio.EmpRenrorioTotaisAprox)
			{
				case EnumNota.TotaisAproximadosPorValor:
					percentualNacional = null;
					percentualEstadual = null;
					percentualMunicipal = null;
					break;
				case EnumNota.TotaisAproximadosPorPercentual:
					valorNacional = null;
					valorEstadual = null;
					valorMunicipal = null;
					break;
			}

			servico.TributacaoTotal = new TributacaoTotal();
			// A lifted comparison with null is false, so a level is created only when its value or
			// percentage is positive.
			if (valorNacional > 0 || percentualNacional > 0) servico.TributacaoTotal.Federal = new TributacaoTotalImposto { Valor = valorNacional, ValorPercentual = percentualNacional };
			if (valorEstadual > 0 || percentualEstadual > 0) servico.TributacaoTotal.Estadual = new TributacaoTotalImposto { Valor = valorEstadual, ValorPercentual = percentualEstadual };
			if (valorMunicipal > 0 || percentualMunicipal > 0) servico.TributacaoTotal.Municipal = new TributacaoTotalImposto { Valor = valorMunicipal, ValorPercentual = percentualMunicipal };
			// With no level present the whole object is cleared, which also stops
			// MontaDiscriminacao from appending a source.
			if (servico.TributacaoTotal.Federal == null && servico.TributacaoTotal.Estadual == null && servico.TributacaoTotal.Municipal == null)
			{
				servico.TributacaoTotal = null;
			}

			if (servico.TributacaoTotal != null)
			{
				servico.TributacaoTotal.Fonte = record.TabNbsAliqFonte;
			}
		}

		private static bool IsTotaisAproximadosValid(DtoNotas dto)
		{
			return dto.EmpRenrorio.EmpRenrorioTotaisAprox != null && dto.EmpRenrorio.EmpRenrorioTotaisAprox != EnumNota.TotaisAproximadosNaoInformar;
		}

		/// <summary>
		/// Fields missing from the response default to rate 0, empty source and the current time
		/// for both validity dates. A null document or a non-object root stores nothing.
		/// </summary>
		private async Task AtualizaTributacaoTotal(DtoNotas dto, Servico servico)
		{
			using var dadosTributacaoTotal = await GetDadosIbptRequisicao(dto, servico);
			if (dadosTributacaoTotal?.RootElement is not { ValueKind: JsonValueKind.Object }) return;
		
			var aliquotaNacional = dadosTributacaoTotal.GetDecimalOrNull("Nacional") ?? 0;
			var aliquotaEstadual = dadosTributacaoTotal.GetDecimalOrNull("Estadual") ?? 0;
			var aliquotaMunicipal = dadosTributacaoTotal.GetDecimalOrNull("Municipal") ?? 0;
			var fonte = dadosTributacaoTotal.GetStringOrNull("Fonte") ?? "";
			var vigenciaInicio = dadosTributacaoTotal.GetDateTimeOrNull("VigenciaInicio") ?? DateTime.Now;
			var vigenciaFim = dadosTributacaoTotal.GetDateTimeOrNull("VigenciaFim") ?? DateTime.Now;
			var record = new DatabaseContext.Model.TabNbsAliq
			{
				TabNbsId = servico.IdNbs!.Value,
				TabNbsEmpCod = dto.Emp.EmpCod,
				TabNbsAliqInicio = vigenciaInicio,
				TabNbsAliqFim = vigenciaFim,
				TabNbsAliqUf = dto.Cde.CdeUfeSigla,
				TabNbsAliqNacional = aliquotaNacional,
				TabNbsAliqEstadual = aliquotaEstadual,
				TabNbsAliqMunicipal = aliquotaMunicipal,
				TabNbsAliqFonte = fonte
			};

			// Committed immediately so the retried GetByFilter can find the new row.
			_tabNbsAliqRepo.Add(record);
			await _tabNbsAliqRepo.Commit();
		}

		private async Task<JsonDocument?> GetDadosIbptRequisicao(DtoNotas dto, Servico servico, CancellationToken cancellationToken = default)
		{
			JsonDocument? retorno = null;

			// The log id comes from the PRIVINEX counter before the request is attempted.
			var privinexId = await _cntRepo.GenerateNext("PRIVINEX");

			var privinex = new DatabaseContext.Model.Privinex
			{
				PrivinexId = privinexId,
				PrivinexIp = "TributacaoTotalIbpt",
				PrivinexMethod = HttpMethod.Get.ToString(),
				PrivinexPath = UrlBase,
				PrivinexRequestBody = null,
				PrivinexRequestHeaders = null,
				PrivinexRequestTime = DateTime.Now,
				PrivinexResponseMessage = null,
				PrivinexType = LogEntryTypes.Notas
			};

			try
			{
				var queryParams = new Dictionary<string, string>
				{
					{ "token", dto.EmpRenrorio.EmpRenrorioNtIbptToken! },
					{ "cnpj", dto.Emp.EmpCgc },
					{ "codigo", servico.CodigoNbs! },
					{ "uf", dto.Cde.CdeUfeSigla },
					{ "descricao", "Servico" },
					{ "unidadeMedida", "UN" },
					{ "valor", servico.Valor.Servico.ToString(CultureInfo.InvariantCulture) }
				};

				if (queryParams.Count > 0)
				{
					// The logged copy masks the token. Slicing [1..^1] strips the outer braces of
					// the serialized object, leaving only the key/value pairs.
					var queryParamsLog = new Dictionary<string, string>(queryParams) { ["token"] = "***" };
					privinex.PrivinexQueryString = JsonSerializer.Serialize(queryParamsLog);
					if (!string.IsNullOrEmpty(privinex.PrivinexQueryString))
					{
						privinex.PrivinexQueryString = privinex.PrivinexQueryString[1..^1];
					}
				}

				// AddQueryString URL-encodes each value, and the amount is formatted with
				// invariant culture so the decimal separator is a dot.
				var urlWithParams = QueryHelpers.AddQueryString(UrlBase, queryParams);
				using var request = new HttpRequestMessage(HttpMethod.Get, urlWithParams);

				request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

				privinex.PrivinexRequestHeaders = JsonSerializer.Serialize(request.Headers);

				using var response = await _httpClient.SendAsync(
					request,
					HttpCompletionOption.ResponseHeadersRead,
					cancellationToken);

				// A non-success status throws HttpRequestException, which is logged below with
				// that status code.
				response.EnsureSuccessStatusCode();

				privinex.PrivinexResponseTime = DateTime.Now;
				privinex.PrivinexStatusCode = (int?)response.StatusCode;

				var responseContent = await response.Content.ReadAsStringAsync(cancellationToken);
				privinex.PrivinexResponseBody = responseContent;
				if (!string.IsNullOrWhiteSpace(responseContent))
				{
					// Malformed JSON throws here and falls to the general catch, which logs status
					// 500. The method then returns null.
					retorno = JsonDocument.Parse(responseContent);
				}
			}
			catch (HttpRequestException ex)
			{
				privinex.PrivinexResponseTime = DateTime.Now;
				privinex.PrivinexResponseBody = ex.Message;
				privinex.PrivinexStatusCode = (int?)ex.StatusCode ?? 500;
			}
			catch (Exception ex)
			{
				privinex.PrivinexResponseTime = DateTime.Now;
				privinex.PrivinexResponseBody = ex.Message;
				privinex.PrivinexStatusCode = 500;
			}

			// The log row is saved after success or a caught failure. Callers get null whenever no
			// JSON body was parsed.
			_privinexRepo.Add(privinex);
			await _privinexRepo.Commit();

			return retorno;
		}
	}
}
