/*
 * Builds the tax sections of a service invoice: withheld PIS, COFINS, INSS, IR and CSLL, the
 * company's own PIS/COFINS assessment, and ISS. Rates start from the company's base rates in
 * _empRepo. Any positive per-tax rate from _empImpRepo replaces the base rate. Amounts and
 * retained flags come from dtoNotas.Nfl. "S"/"N" flags in dtoNotas.EmpRenrorio decide whether a
 * zero amount drops its entry, clears its base and rate, or keeps them. For ISS, an ini setting
 * chooses which company code the rate is looked up for.
 */
using APIUtils.Settings;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Service.Interface.Servico;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Service.Servico;
using Servico = WelraTia.Notas.Model.Servico;

public class ImpostosService : IImpostosService
{
    private readonly IEmpRepository _empRepo;
    private readonly IEmpImpRepository _empImpRepo;
    private readonly IEmpRenrorioRepository _empRenrorioRepo;
    /// <summary>
    /// Read only in GetAliquotaIss, for the CAIXA/ALQ_ISS setting.
    /// </summary>
    private readonly IIniService _iniService;

    public ImpostosService(IEmpRepository empRepo, IEmpImpRepository empImpRepo,
        IEmpRenrorioRepository empRenrorioRepo, IIniService iniService)
    {
        _empRepo = empRepo;
        _empImpRepo = empImpRepo;
        _empRenrorioRepo = empRenrorioRepo;
        _iniService = iniService;
    }

    /// <summary>
    /// Loads the rates once for Emp.EmpCod and hands the same DtoAliquotas to all five builders.
    /// </summary>
    public async Task<Retencao?> GetRetencao(DtoNotas dtoNotas, Servico servico)
    {
        var dtoAliquotas = await GetAliquotas(dtoNotas, dtoNotas.Emp!.EmpCod);

        var retencao = new Retencao();

        // On Rtc007, PIS/COFINS get no base or CST, and a flag of "N" drops them at once. The
        // other path always sets base and CST.
        if (dtoNotas.EmpRenrorio!.EmpRenrorioNtVersao!.Equals(EnumNota.VersaoEsquemaRtc007))
        {
            retencao.Pis = GetPisCofinsRtc007(dtoNotas, dtoAliquotas, "PIS");
            retencao.Cofins = GetPisCofinsRtc007(dtoNotas, dtoAliquotas, "COFINS");
        }
        else
        {
            retencao.Pis = GetPisCofins("PIS", dtoNotas, servico, dtoAliquotas);
            retencao.Cofins = GetPisCofins("COFINS", dtoNotas, servico, dtoAliquotas);
        }
        
        retencao.Inss = GetImposto("INSS", dtoNotas, dtoAliquotas, servico);
        retencao.Irrf = GetImposto("IR", dtoNotas, dtoAliquotas, servico);
        retencao.Csll = GetImpostoCsll(dtoNotas, dtoAliquotas, servico);

        // A builder returns null when its amount ends at zero and its zero flag is "N". If all
        // five do, the result is null rather than an empty Retencao.
        if (retencao.Pis == null && retencao.Cofins == null && retencao.Csll == null && retencao.Inss == null && retencao.Irrf == null)
        {
            return null;
        }

        // The combined retention type is set only outside Rtc007, and only when RetNt007 is "S".
        if (!dtoNotas.EmpRenrorio.EmpRenrorioNtVersao!.Equals(EnumNota.VersaoEsquemaRtc007) && dtoNotas.EmpRenrorio.EmpRenrorioRetNt007 == "S")
        { 
            SetRetencaoPisCofinsCsllNt007(retencao, dtoNotas);
        }

        return retencao;
    }

    /// <summary>
    /// Uses the percentages configured in EmpRenrorio, not the rate tables. A missing rate counts
    /// as 0. A zero rate or a non-positive base leaves that value at 0, but both entries are still
    /// emitted. Example: base 1000 with PIS 0.65 gives 1000*0.65/100 = 6.50.
    /// </summary>
    public ApuracaoPropria GetApuracaoPropria(DtoNotas dtoNotas, Servico servico)
    {
        var aliquotaPis = dtoNotas.EmpRenrorio.EmpRenrorioApPisAliq ?? 0;
        var aliquotaCofins = dtoNotas.EmpRenrorio.EmpRenrorioApCofinsAliq ?? 0;

        var baseCalculo = servico.Valor.BaseCalculo;

        decimal valorPis = 0;
        decimal valorCofins = 0;

        if (baseCalculo > 0 && aliquotaPis > 0)
        {
            // decimal.Round with no mode rounds half to even, so an exact 8.025 becomes 8.02, not
            // 8.03.
            valorPis = decimal.Round(baseCalculo * aliquotaPis / 100, 2);
        }

        if (baseCalculo > 0 && aliquotaCofins > 0)
        {
            valorCofins = decimal.Round(baseCalculo * aliquotaCofins / 100, 2);
        }

        var apuracaoPropria = new ApuracaoPropria
        {
            CstPisCofins = GetCstPisCofins(dtoNotas),
            BaseCalculoPisCofins = baseCalculo,
            Pis = new Impostos
            {
                Aliquota = aliquotaPis,
                Valor = valorPis
            },
            Cofins = new Impostos
            {
                Aliquota = aliquotaCofins,
                Valor = valorCofins
            }
        };

        return apuracaoPropria;
    }

    /// <summary>
    /// Only "N" returns null here. Any other value, including null, continues, and Retido is true
    /// only for "S". A positive value is returned as is; zero or less goes through the zero-amount
    /// rules.
    /// </summary>
    private static PisCofins GetPisCofinsRtc007(DtoNotas dtoNotas, DtoAliquotas dtoAliquotas, string imposto)
    {
        var retido = imposto == "PIS" ? dtoNotas.Nfl.NflImpPisRet : dtoNotas.Nfl.NflImpCofinsRet;
        if (retido == "N" )
        {
            return null;
        }

        var aliquota = imposto == "PIS" ? dtoAliquotas.Pis : dtoAliquotas.Cofins;
        var valor = imposto == "PIS" ? dtoNotas.Nfl.NflImpPis ?? 0 : dtoNotas.Nfl.NflImpCofins ?? 0;

        var piscofins = new PisCofins
        {
            BaseCalculo = null,
            Retido = retido == "S",
            Aliquota = aliquota,
            Valor = valor
        };

        if (valor > 0)
        {
            return piscofins;
        }

        piscofins = AjustaPisConfinsZerado(dtoNotas, piscofins);
        return piscofins;
    }

    /// <summary>
    /// Each of the eight combinations of the three "S" flags maps to its own code. Because every
    /// combination is covered, every call sets TipoRetencaoPisCofinsCSLL.
    /// </summary>
    private static void SetRetencaoPisCofinsCsllNt007(Retencao retencao, DtoNotas dtoNotas)
    {
        var pisRetido = dtoNotas.Nfl.NflImpPisRet == "S";
        var cofinsRetido = dtoNotas.Nfl.NflImpCofinsRet == "S";
        var csllRetido = dtoNotas.Nfl.NflImpCsslRet == "S";

        if (pisRetido && cofinsRetido && csllRetido)
        {
            retencao.TipoRetencaoPisCofinsCSLL = EnumNota.TipoRetencaoPisCofinsCsllRetidos;
        }
        else if (!pisRetido && !cofinsRetido && !csllRetido)
        {
            retencao.TipoRetencaoPisCofinsCSLL = EnumNota.TipoRetencaoPisCofinsCsllNaoRetidos;
        }
        else if (pisRetido && !cofinsRetido && !csllRetido)
        {
            retencao.TipoRetencaoPisCofinsCSLL = EnumNota.TipoRetencaoPisRetidoCofinsCsllNaoRetidos;
        }
        else if (!pisRetido && cofinsRetido && !csllRetido)
        {
            retencao.TipoRetencaoPisCofinsCSLL = EnumNota.TipoRetencaoCofinsRetidoPisCsllNaoRetidos;
        }
        else if (!pisRetido && !cofinsRetido && csllRetido)
        {
            retencao.TipoRetencaoPisCofinsCSLL = EnumNota.TipoRetencaoPisCofinsNaoRetidoCsllRetidos;
        }
        else if (pisRetido && cofinsRetido && !csllRetido)
        {
            retencao.TipoRetencaoPisCofinsCSLL = EnumNota.TipoRetencaoPisCofinsRetidoCsllNaoRetidos;
        }
        else if (pisRetido && !cofinsRetido && csllRetido)
        {
            retencao.TipoRetencaoPisCofinsCSLL = EnumNota.TipoRetencaoCofinsNaoRetidoPisCsllRetidos;
        }
        else if (!pisRetido && cofinsRetido && csllRetido)
        {
            retencao.TipoRetencaoPisCofinsCSLL = EnumNota.TipoRetencaoPisNaoRetidoCofinsCsllRetidos;
        }
    }

    /// <summary>
    /// "N" means no CST is sent. Any other value, null included, passes the configured CST through.
    /// </summary>
    private static string GetCstPisCofins(DtoNotas dtoNotas)
    {
        return dtoNotas.EmpRenrorio.EmpRenrorioExigeCst == "N" ? null : dtoNotas.EmpRenrorio.EmpRenrorioCst;
    }

    /// <summary>
    /// Retido starts false and becomes true only for flag "S" with a positive value. A retained
    /// PIS/COFINS with zero value goes to the zero-amount rules with Retido still false.
    /// </summary>
    private static PisCofins GetPisCofins(string imposto, DtoNotas dtoNotas, Servico servico, DtoAliquotas dtoAliquotas)
    {
        var aliquota = imposto == "PIS" ? dtoAliquotas.Pis : dtoAliquotas.Cofins;
        var valor = imposto == "PIS" ? dtoNotas.Nfl.NflImpPis ?? 0 : dtoNotas.Nfl.NflImpCofins ?? 0;
        var retido = imposto == "PIS" ? dtoNotas.Nfl.NflImpPisRet : dtoNotas.Nfl.NflImpCofinsRet;

        var piscofins = new PisCofins
        {
            Cst = GetCstPisCofins(dtoNotas),
            Retido = false,
            BaseCalculo = servico.Valor.BaseCalculo,
            Aliquota = aliquota,
            Valor = valor
        };

        if (retido == "S" && valor > 0)
        {
            piscofins.Retido = true;
            return piscofins;
        }

        piscofins = AjustaPisConfinsZerado(dtoNotas, piscofins);

        return piscofins;
    }

    /// <summary>
    /// The order matters. With NtPcZerNr "S", even a positive amount is zeroed first, so the zero
    /// branch then applies. In that branch, NtPcZer "N" drops the entry; otherwise NtPcBc "N" keeps
    /// it with base and rate at 0. Example: value 15 with ZerNr "S", Zer "S", Bc "N" gives value 0,
    /// base 0, rate 0.
    /// </summary>
    private static PisCofins AjustaPisConfinsZerado(DtoNotas dtoNotas, PisCofins piscofins)
    {
        if (dtoNotas.EmpRenrorio.EmpRenrorioNtPcZerNr == "S")
        {
            piscofins.Valor = 0;
        }

        if (piscofins.Valor == 0)
        {
            if (dtoNotas.EmpRenrorio.EmpRenrorioNtPcZer == "N")
            {
                piscofins = null;
            }
            else if (dtoNotas.EmpRenrorio.EmpRenrorioNtPcBc == "N")
            {
                piscofins.BaseCalculo = 0;
                piscofins.Aliquota = 0;
            }
        }

        return piscofins;
    }

    /// <summary>
    /// The switches take the fields for "IR" or "INSS". Any other name yields value 0, not
    /// retained, and all flags "N", which ends in null.
    /// </summary>
    private static Impostos GetImposto(string imposto, DtoNotas dtoNotas, DtoAliquotas dtoAliquotas, Servico servico)
    {
        var aliquota = imposto switch { "IR" => dtoAliquotas.Irrf, "INSS" => dtoAliquotas.Inss, _ => 0 };
        var valor = imposto switch { "IR" => dtoNotas.Nfl.NflImpIrrf ?? 0, "INSS" => dtoNotas.Nfl.NflImpInss ?? 0, _ => 0 };
        var retido = imposto switch { "IR" => dtoNotas.Nfl.NflImpIrrfRet, "INSS" => dtoNotas.Nfl.NflImpInssRet, _ => "N" };
        var ntZero = imposto switch { "IR" => dtoNotas.EmpRenrorio.EmpRenrorioNtIrrfZer, "INSS" => dtoNotas.EmpRenrorio.EmpRenrorioNtInssZer, _ => "N" };
        var nrZero = imposto switch { "IR" => dtoNotas.EmpRenrorio.EmpRenrorioNtIrZerNr, "INSS" => dtoNotas.EmpRenrorio.EmpRenrorioNtInZerNr, _ => "N" };
        var ntBaseCalc = imposto switch { "IR" => dtoNotas.EmpRenrorio.EmpRenrorioNtIrBc, "INSS" => dtoNotas.EmpRenrorio.EmpRenrorioNtInssBc, _ => "N" };

        var retencao = new Impostos
        {
            Retido = retido == "S",
            BaseCalculo = servico.Valor.BaseCalculo,
            Aliquota = aliquota,
            Valor = valor
        };

        // A retained positive amount bypasses the zero flags. Everything else, including an
        // unretained positive amount, is subject to NrZero and the zero rules.
        if (retencao.Retido && retencao.Valor > 0)
        {
            return retencao;
        }

        if (nrZero == "S")
        {
            retencao.Valor = 0;
        }

        if (retencao.Valor == 0)
        {
            if (ntZero == "N")
            {
                retencao = null;
            }
            else if (ntBaseCalc == "N")
            {
                retencao.BaseCalculo = 0;
                retencao.Aliquota = 0;
            }
        }

        return retencao;
    }

    /// <summary>
    /// When RetNt007 is "S", the value adds retained PIS and COFINS to CSLL, and each part is also
    /// kept. Example: CSLL 10 plus retained PIS 6.5 and COFINS 30 gives Valor 46.5. An unretained
    /// PIS or COFINS leaves its field null.
    /// </summary>
    private static ImpostosCsll GetImpostoCsll(DtoNotas dtoNotas, DtoAliquotas dtoAliquotas, Servico servico)
    {
        var aliquota = dtoAliquotas.Csll;
        var retido = dtoNotas.Nfl.NflImpCsslRet;
        var ntZero = dtoNotas.EmpRenrorio.EmpRenrorioNtCsllZer;
        var nrZero = dtoNotas.EmpRenrorio.EmpRenrorioNtCsZerNr;

        decimal? pisRetido = null;
        decimal? cofinsRetido = null;
        decimal csllRetido = dtoNotas.Nfl.NflImpCssl ?? 0;

        var valor = csllRetido;

        if (dtoNotas.EmpRenrorio.EmpRenrorioRetNt007 == "S")
        {
            if (dtoNotas.Nfl.NflImpPisRet == "S")
            {
                pisRetido = dtoNotas.Nfl.NflImpPis ?? 0;
                valor += pisRetido.Value;
            }

            if (dtoNotas.Nfl.NflImpCofinsRet == "S")
            {
                cofinsRetido = dtoNotas.Nfl.NflImpCofins ?? 0;
                valor += cofinsRetido.Value;
            }
        }

        var impostosCsll = new ImpostosCsll
        {
            BaseCalculo = servico.Valor.BaseCalculo,
            Retido = retido == "S",
            Aliquota = aliquota,
            Valor = valor,
            PisRetido = pisRetido,
            CofinsRetido = cofinsRetido,
            CsllRetido = csllRetido
        };

        // Retido follows only the CSLL flag. When CSLL is not retained, NrZero "S" zeroes the
        // summed Valor, but the separate parts stay set.
        if (impostosCsll.Retido && impostosCsll.Valor > 0)
        {
            return impostosCsll;
        }

        if (nrZero == "S")
        {
            impostosCsll.Valor = 0;
        }

        if (impostosCsll.Valor == 0)
        {
            if (ntZero == "N")
            {
                impostosCsll = null;
            }
            else if (dtoNotas.EmpRenrorio.EmpRenrorioNtCsllBc == "N")
            {
                impostosCsll.BaseCalculo = 0;
                impostosCsll.Aliquota = 0;
            }
        }

        return impostosCsll;
    }

    /// <summary>
    /// A missing tributação type becomes its default value, and TipoRetencao follows Retido. The
    /// immunity type is copied only when the repository reports the company as national standard
    /// and a type is configured.
    /// </summary>
    public async Task<ImpostoIss> GetIss(DtoNotas dtoNotas, Servico servico)
    {
        var aliquota = await GetAliquotaIss(dtoNotas);

        var iss = new ImpostoIss
        {
            TipoTributacao = dtoNotas.EmpRenrorio!.EmpRenrorioTpTributacao.GetValueOrDefault(),
            Retido = dtoNotas.Nfl.NflIssRet == "S",
            Aliquota = aliquota,
            Valor = dtoNotas.Nfl.NflIss ?? 0
        };

        iss.TipoRetencao = iss.Retido ? EnumNota.IssTipoRetencaoRetidoTomador : EnumNota.IssTipoRetencaoNaoRetido;

        bool isEmpresaPadraoNacional = await _empRenrorioRepo.IsEmpresaPadraoNacional(dtoNotas!.EmpRenrorio!.EmpRenrorioEmpCod);
        if (isEmpresaPadraoNacional)
        {
            if (dtoNotas!.EmpRenrorio!.EmpRenrorioNtTpImunidade.HasValue)
            {
                iss.TipoImunidade = dtoNotas.EmpRenrorio.EmpRenrorioNtTpImunidade;
            } 
        }

        return iss;
    }

    private async Task<decimal> GetAliquotaIss(DtoNotas dtoNotas)
    {
        // "N" skips every lookup and returns a rate of 0.
        if (dtoNotas.EmpRenrorio.EmpRenrorioNtIssAliq == "N")
        {
            return 0;
        }

        // The setting defaults to "N" when absent. "S" looks the rate up for Emp.EmpCod, anything
        // else for the invoice's NflEmpCod.
        var aliqCaixa = (await _iniService.FindBySectionAndKey("CAIXA", "ALQ_ISS", "N"));
        var usaEmpresaCaixa = aliqCaixa == "S";

        var empresaAliquota = usaEmpresaCaixa ? dtoNotas.Emp!.EmpCod : dtoNotas.Nfl.NflEmpCod;

        var aliquota = (await _empImpRepo.GetAliquota(empresaAliquota, "ISS", dtoNotas.Nfl.NflStrEmissor)) ?? 0;

        // A null or 0 specific ISS rate falls back to the Iss value from GetAliquotas. That value
        // comes from the base rates, since GetAliquotas does not override Iss.
        if (aliquota == 0)
        {
            var dtoAliquotas = await GetAliquotas(dtoNotas, empresaAliquota);
            aliquota = dtoAliquotas.Iss;
        }

        return aliquota;
    }

    /// <summary>
    /// Each of the five taxes keeps its base rate unless the sector-aware lookup returns a positive
    /// rate. Example: base Pis 0.65 with a lookup of 0 stays 0.65, while a lookup of 1.65 replaces
    /// it.
    /// </summary>
    private async Task<DtoAliquotas> GetAliquotas(DtoNotas dtoNotas, int empresa)
    {
        var aliquotaBase = await _empRepo.GetAliquotas(empresa);

        decimal aliquota;
        aliquota = await GetAliquota(dtoNotas, empresa, "IR");
        if (aliquota > 0)
        {
            aliquotaBase.Irrf = aliquota;
        }

        aliquota = await GetAliquota(dtoNotas, empresa, "INSS");
        if (aliquota > 0)
        {
            aliquotaBase.Inss = aliquota;
        }

        aliquota = await GetAliquota(dtoNotas, empresa, "PIS");
        if (aliquota > 0)
        {
            aliquotaBase.Pis = aliquota;
        }

        aliquota = await GetAliquota(dtoNotas, empresa, "COFINS");
        if (aliquota > 0)
        {
            aliquotaBase.Cofins = aliquota;
        }

        aliquota = await GetAliquota(dtoNotas, empresa, "CSLL");
        if (aliquota > 0)
        {
            aliquotaBase.Csll = aliquota;
        }

        return aliquotaBase;
    }

    private async Task<decimal> GetAliquota(DtoNotas dtoNotas, int empresa, string imposto)
    {
        // A null result becomes 0, which GetAliquotas reads as no override.
        return (await _empImpRepo.GetAliquotaConsiderandoSetorDefault(empresa, imposto, dtoNotas.Nfl.NflStrEmissor)) ?? 0;
    }
}
