-- Tables of the ERP database that the ODBC repositories and APIUtils (CNT, CFG, INI) read and write.
-- PostgreSQL 15 through psqlODBC; identifiers unquoted, as the repositories' SQL is.

CREATE TABLE IF NOT EXISTS CDE (
    CDE_COD                            NUMERIC(6,0) NOT NULL,
    CDE_NOME                           VARCHAR(25),
    CDE_UFE_SIGLA                      VARCHAR(2),
    CDE_IBGE                           NUMERIC(8,0),
    CDE_PAI_SIGLA                      VARCHAR(4),
    CDE_DEL_LOGICA                     VARCHAR(1),
    CONSTRAINT PK_CDE PRIMARY KEY (CDE_COD)
);

CREATE TABLE IF NOT EXISTS PAI (
    PAI_SIGLA                          VARCHAR(4) NOT NULL,
    PAI_CODIGO_BCC                     VARCHAR(5),
    PAI_NOME                           VARCHAR(25),
    CONSTRAINT PK_PAI PRIMARY KEY (PAI_SIGLA)
);

CREATE TABLE IF NOT EXISTS BAI (
    BAI_COD                            NUMERIC(6,0) NOT NULL,
    BAI_CDE_COD                        NUMERIC(6,0) NOT NULL,
    BAI_NOME                           VARCHAR(30),
    CONSTRAINT PK_BAI PRIMARY KEY (BAI_COD, BAI_CDE_COD)
);

CREATE TABLE IF NOT EXISTS CEP_TIT (
    CHAVE_TIPO                         VARCHAR(3) NOT NULL,
    CONSTRAINT PK_CEP_TIT PRIMARY KEY (CHAVE_TIPO)
);

CREATE TABLE IF NOT EXISTS EMP (
    EMP_COD                            INTEGER NOT NULL,
    EMP_NOME_FANTASIA                  VARCHAR(100),
    EMP_RAZ_SOC                        VARCHAR(100),
    EMP_CGC                            VARCHAR(16),
    EMP_FIS_JUR                        VARCHAR(1),
    EMP_ISS_PADRAO                     NUMERIC(13,5),
    EMP_INSS_PADRAO                    NUMERIC(10,2),
    EMP_IRRF_PADRAO                    NUMERIC(10,2),
    EMP_PIS_PADRAO                     NUMERIC(10,2),
    EMP_COFINS_PADRAO                  NUMERIC(10,2),
    EMP_CSSL_PADRAO                    NUMERIC(10,2),
    EMP_END                            VARCHAR(40),
    EMP_END_NUM                        VARCHAR(10),
    EMP_END_COMP                       VARCHAR(60),
    EMP_CEP                            VARCHAR(9),
    EMP_EMAIL                          VARCHAR(255),
    EMP_END_TP_LOG                     VARCHAR(3),
    EMP_CDE_COD                        NUMERIC(6,0),
    EMP_COMP                           VARCHAR(40),
    EMP_FONE                           VARCHAR(14),
    EMP_NFE_ITEM_SERVICO               VARCHAR(30),
    EMP_INSC_MUN                       VARCHAR(20),
    EMP_INSC_EST                       VARCHAR(20),
    EMP_OPTANTE_SIMPLES                VARCHAR(1),
    EMP_INCENTIVADOR_CULTURAL          VARCHAR(1),
    EMP_END_COMPLEMENTO                VARCHAR(255),
    EMP_RAZ_SOC_EXTENDIDA              VARCHAR(255),
    EMP_CNAE                           VARCHAR(10),
    EMP_NFE_COD_TRIBUTACAO             VARCHAR(30),
    CONSTRAINT PK_EMP PRIMARY KEY (EMP_COD)
);

CREATE TABLE IF NOT EXISTS EMP_CFG (
    EMP_CFG_DOM_CFG_COD                VARCHAR(5) NOT NULL,
    EMP_CFG_EMP_COD                    INTEGER NOT NULL,
    EMP_CFG_VALOR                      VARCHAR(255),
    CONSTRAINT PK_EMP_CFG PRIMARY KEY (EMP_CFG_DOM_CFG_COD, EMP_CFG_EMP_COD)
);

CREATE TABLE IF NOT EXISTS EMP_IMP (
    EMP_I_ID                           INTEGER NOT NULL,
    EMP_I_EMP_COD                      INTEGER NOT NULL,
    EMP_I_STR_COD_UNID                 VARCHAR(3),
    EMP_I_COD                          VARCHAR(10),
    EMP_I_ESCOPO                       VARCHAR(1),
    EMP_I_ALIQUOTA                     NUMERIC(10,2) NOT NULL,
    CONSTRAINT PK_EMP_IMP PRIMARY KEY (EMP_I_ID)
);

CREATE TABLE IF NOT EXISTS TABINDOP (
    TABINDOP_ID                        INTEGER NOT NULL,
    TABINDOP_CODIGO                    VARCHAR(6),
    CONSTRAINT PK_TABINDOP PRIMARY KEY (TABINDOP_ID)
);

CREATE TABLE IF NOT EXISTS EMP_NFPN (
    EMP_NFPN_COD                       INTEGER NOT NULL,
    EMP_NFPN_UNI_TABINDOP_ID           INTEGER,
    EMP_NFPN_ENT_GOV                   VARCHAR(1),
    EMP_NFPN_TIPO_ENT_GOV              INTEGER,
    EMP_NFPN_TIPO_OPERACAO             INTEGER,
    EMP_NFPN_IND_OPERACAO              VARCHAR(1),
    CONSTRAINT PK_EMP_NFPN PRIMARY KEY (EMP_NFPN_COD)
);

CREATE TABLE IF NOT EXISTS EMP_RENRORIO (
    EMP_RENRORIO_EMP_COD               INTEGER NOT NULL,
    EMP_RENRORIO_REG_ESP_TRIBUTACAO    INTEGER,
    EMP_RENRORIO_NAT_TRIBUTACAO        INTEGER,
    EMP_RENRORIO_NT_PRODUCAO           VARCHAR(1),
    EMP_RENRORIO_NT_NFSE_NACIONAL      VARCHAR(1),
    EMP_RENRORIO_NT_CON_NFSE_NAC       VARCHAR(1),
    EMP_RENRORIO_NT_TIPO_CONTRATO      INTEGER,
    EMP_RENRORIO_NT_ATIVO              VARCHAR(1),
    EMP_RENRORIO_NT_ID_CERTIFICADO     VARCHAR(100),
    EMP_RENRORIO_REGIME_TRIBUTARIO     INTEGER,
    EMP_RENRORIO_NT_RPS_SERIE_INI      VARCHAR(3),
    EMP_RENRORIO_NT_RPS_NUM_INI        INTEGER,
    EMP_RENRORIO_REG_APUR_TRIB         INTEGER,
    EMP_RENRORIO_ENVIAR_CNAE           VARCHAR(1),
    EMP_RENRORIO_TOTAIS_APROX          INTEGER,
    EMP_RENRORIO_ENVIAR_REGULAR        VARCHAR(1),
    EMP_RENRORIO_EXIGE_CST             VARCHAR(1),
    EMP_RENRORIO_CST                   VARCHAR(2),
    EMP_RENRORIO_TP_TRIBUTACAO         INTEGER,
    EMP_RENRORIO_NT_PC_ZER             VARCHAR(1),
    EMP_RENRORIO_NT_PC_BC              VARCHAR(1),
    EMP_RENRORIO_NT_CSLL_ZER           VARCHAR(1),
    EMP_RENRORIO_NT_INSS_ZER           VARCHAR(1),
    EMP_RENRORIO_NT_IRRF_ZER           VARCHAR(1),
    EMP_RENRORIO_NT_ENV_COD_TRIB       VARCHAR(1),
    EMP_RENRORIO_RET_NT007             VARCHAR(1),
    EMP_RENRORIO_ENV_IBS_CBS           VARCHAR(1),
    EMP_RENRORIO_IBS_EST               NUMERIC(5,2),
    EMP_RENRORIO_IBS_MUN               NUMERIC(5,2),
    EMP_RENRORIO_CBS                   NUMERIC(5,2),
    EMP_RENRORIO_OUTRAS_INFO           VARCHAR(1000),
    EMP_RENRORIO_ENVIAR_CCT            VARCHAR(1),
    EMP_RENRORIO_ENVIAR_DEST           VARCHAR(1),
    EMP_RENRORIO_NT_TP_IMUNIDADE       INTEGER,
    EMP_RENRORIO_NT_PC_ZER_NR          VARCHAR(1),
    EMP_RENRORIO_NT_CS_ZER_NR          VARCHAR(1),
    EMP_RENRORIO_NT_IN_ZER_NR          VARCHAR(1),
    EMP_RENRORIO_NT_IR_ZER_NR          VARCHAR(1),
    EMP_RENRORIO_NT_VERSAO             VARCHAR(10),
    EMP_RENRORIO_AP_PIS_ALIQ           NUMERIC(18,4),
    EMP_RENRORIO_AP_COFINS_ALIQ        NUMERIC(18,4),
    EMP_RENRORIO_NT_IBPT_TOKEN         VARCHAR(100),
    EMP_RENRORIO_NT_LAYOUT             INTEGER,
    EMP_RENRORIO_NT_CSLL_BC            VARCHAR(1),
    EMP_RENRORIO_NT_INSS_BC            VARCHAR(1),
    EMP_RENRORIO_NT_IR_BC              VARCHAR(1),
    EMP_RENRORIO_NT_MOT_CANC_FIXO      VARCHAR(10),
    EMP_RENRORIO_NT_MOT_CANC_ENVIA     VARCHAR(1),
    EMP_RENRORIO_RESOLVER_CANC         VARCHAR(1),
    EMP_RENRORIO_ENV_IBS_CBS_ALIQ      VARCHAR(1),
    EMP_RENRORIO_NT_ENV_CODIGO_NBS     VARCHAR(1),
    EMP_RENRORIO_NT_ENV_APUR_PRO       VARCHAR(1),
    EMP_RENRORIO_NT_ISS_ALIQ           VARCHAR(1),
    EMP_RENRORIO_NT_ENVIA_RESUMO       VARCHAR(1),
    EMP_RENRORIO_NT_IBS_RED_ISS        VARCHAR(1),
    CONSTRAINT PK_EMP_RENRORIO PRIMARY KEY (EMP_RENRORIO_EMP_COD)
);

CREATE TABLE IF NOT EXISTS STR (
    STR_COD                            VARCHAR(3) NOT NULL,
    STR_EMP_COD                        INTEGER,
    CONSTRAINT PK_STR PRIMARY KEY (STR_COD)
);

CREATE TABLE IF NOT EXISTS TABCST (
    TABCST_ID                          INTEGER NOT NULL,
    TABCST_CST                         VARCHAR(3),
    TABCST_CLASSTRIB                   VARCHAR(6),
    TABCST_PERC_REDU_MUN               NUMERIC(5,2),
    TABCST_PERC_REDU_EST               NUMERIC(5,2),
    TABCST_PERC_REDU_FED               NUMERIC(5,2),
    CONSTRAINT PK_TABCST PRIMARY KEY (TABCST_ID)
);

CREATE TABLE IF NOT EXISTS TABNBS (
    TABNBS_ID                          INTEGER NOT NULL,
    TABNBS_CODIGO                      VARCHAR(20),
    CONSTRAINT PK_TABNBS PRIMARY KEY (TABNBS_ID)
);

CREATE TABLE IF NOT EXISTS ATV (
    ATV_COD                            VARCHAR(10) NOT NULL,
    ATV_DESCR                          VARCHAR(255),
    ATV_TABCST_ID                      INTEGER,
    ATV_TABNBS_ID                      INTEGER,
    ATV_NT_COD_SERV_NAC                VARCHAR(10),
    CONSTRAINT PK_ATV PRIMARY KEY (ATV_COD)
);

CREATE TABLE IF NOT EXISTS CTI (
    CTI_ATV_COD                        VARCHAR(10) NOT NULL,
    CTI_CDE_COD                        NUMERIC(6,0) NOT NULL,
    CTI_COD_TRIB                       VARCHAR(30) NOT NULL,
    CTI_CODIGO_CONTRIBUINTE            VARCHAR(30),
    CONSTRAINT PK_CTI PRIMARY KEY (CTI_ATV_COD, CTI_CDE_COD, CTI_COD_TRIB)
);

CREATE TABLE IF NOT EXISTS TABNBS_ALIQ (
    TABNBS_ID                          INTEGER NOT NULL,
    TABNBS_EMP_COD                     INTEGER NOT NULL,
    TABNBS_ALIQ_INICIO                 DATE NOT NULL,
    TABNBS_ALIQ_FIM                    DATE NOT NULL,
    TABNBS_ALIQ_UF                     VARCHAR(2) NOT NULL,
    TABNBS_ALIQ_NACIONAL               NUMERIC(7,4) NOT NULL,
    TABNBS_ALIQ_ESTADUAL               NUMERIC(7,4) NOT NULL,
    TABNBS_ALIQ_MUNICIPAL              NUMERIC(7,4) NOT NULL,
    TABNBS_ALIQ_FONTE                  VARCHAR(100) NOT NULL,
    CONSTRAINT PK_TABNBS_ALIQ PRIMARY KEY (TABNBS_ID, TABNBS_ALIQ_INICIO)
);

CREATE TABLE IF NOT EXISTS PAC (
    PAC_REG                            INTEGER NOT NULL,
    PAC_PROD_RURAL                     VARCHAR(1),
    PAC_INSC_EST                       VARCHAR(20),
    PAC_FONE                           VARCHAR(14),
    PAC_NUMCPF                         VARCHAR(12),
    PAC_NOME                           VARCHAR(100),
    PAC_END                            VARCHAR(100),
    PAC_END_NUM                        NUMERIC(10,0),
    PAC_COMP                           VARCHAR(40),
    PAC_CEP                            VARCHAR(9),
    PAC_COMP_EXTRA                     VARCHAR(255),
    PAC_UF                             VARCHAR(2),
    PAC_EMAIL                          VARCHAR(100),
    PAC_INSC_MUN                       VARCHAR(20),
    PAC_CDE_COD                        NUMERIC(6,0),
    PAC_CID                            VARCHAR(30),
    PAC_PAI_END                        VARCHAR(4),
    CONSTRAINT PK_PAC PRIMARY KEY (PAC_REG)
);

CREATE TABLE IF NOT EXISTS PDC (
    PDC_PAC_REG                        INTEGER NOT NULL,
    PDC_TIPO_PESSOA_RESP_FIN           VARCHAR(1),
    PDC_RESP_FIN_CPF                   VARCHAR(16),
    PDC_RESP_FIN_CDE                   NUMERIC(6,0),
    PDC_RESP_FIN_NOME                  VARCHAR(40),
    PDC_RESP_FIN_END                   VARCHAR(40),
    PDC_RESP_FIN_END_NUM               NUMERIC(18,0),
    PDC_RESP_FIN_COMPL                 VARCHAR(40),
    PDC_RESP_FIN_CEP                   VARCHAR(9),
    PDC_RESP_FIN_EMAIL                 VARCHAR(100),
    PDC_RESP_INSC_MUN                  VARCHAR(20),
    PDC_RESP_FIN_FONE1                 VARCHAR(14),
    PDC_NUM_PASSAPORTE                 VARCHAR(10),
    PDC_IND_BRASILEIRO                 VARCHAR(1),
    PDC_OUTRO_DOC_TIPO                 VARCHAR(5),
    PDC_OUTRO_DOC_NUM                  VARCHAR(30),
    PDC_TIPO_NACIONALIDADE             VARCHAR(1),
    PDC_RESP_FIN_IND_TIPO              VARCHAR(1),
    PDC_RESP_FIN_IND_BRASILEIRO        VARCHAR(1),
    CONSTRAINT PK_PDC PRIMARY KEY (PDC_PAC_REG)
);

CREATE TABLE IF NOT EXISTS PSV (
    PSV_COD                            INTEGER NOT NULL,
    PSV_CPF                            VARCHAR(14),
    PSV_NOME                           VARCHAR(50),
    PSV_END                            VARCHAR(40),
    PSV_COMP                           VARCHAR(40),
    PSV_END_NUM                        VARCHAR(5),
    PSV_CEP                            VARCHAR(9),
    PSV_EMAIL                          VARCHAR(100),
    PSV_FONE1                          VARCHAR(14),
    PSV_IND_BRASILEIRO                 VARCHAR(1),
    PSV_TIPO_NACIONALIDADE             VARCHAR(1),
    PSV_NUM_PASSAPORTE                 VARCHAR(10),
    PSV_PAIS                           VARCHAR(4),
    CONSTRAINT PK_PSV PRIMARY KEY (PSV_COD)
);

CREATE TABLE IF NOT EXISTS NFL (
    NFL_SERIE                          VARCHAR(5) NOT NULL,
    NFL_NUM                            INTEGER NOT NULL,
    NFL_RPS_SERIE                      VARCHAR(5),
    NFL_RPS_NUMERO                     INTEGER,
    NFL_STR_EMISSOR                    VARCHAR(3),
    NFL_DT_EMISSAO                     TIMESTAMP(0) NOT NULL,
    NFL_DT_VCTO                        TIMESTAMP(0) NOT NULL,
    NFL_NT_ID                          VARCHAR(40),
    NFL_NT_CANCELAMENTO_PROTOCOLO      VARCHAR(50),
    NFL_RPS_STATUS                     VARCHAR(2),
    NFL_RPS_PROTOCOLO                  VARCHAR(70),
    NFL_RPS_PROTOCOLO_DTHR             TIMESTAMP(0),
    NFL_RPS_MENSAGEM                   VARCHAR(400),
    NFL_EMP_COD                        INTEGER NOT NULL,
    NFL_STATUS                         VARCHAR(1),
    NFL_TIPO                           VARCHAR(3),
    NFL_TOMADOR_NOME                   VARCHAR(40),
    NFL_IND_PAC_RESP                   VARCHAR(1),
    NFL_PAC_REG                        INTEGER,
    NFL_TOMADOR_TIPO_DOC               VARCHAR(10),
    NFL_TOMADOR_DOC                    VARCHAR(16),
    NFL_TOMADOR_INSC_MUNIC             VARCHAR(20),
    NFL_TOMADOR_INSC_EST               VARCHAR(20),
    NFL_TOMADOR_TELEFONE               VARCHAR(14),
    NFL_TOMADOR_EMAIL                  VARCHAR(100),
    NFL_TOMADOR_END                    VARCHAR(100),
    NFL_TOMADOR_END_NUM                VARCHAR(10),
    NFL_TOMADOR_BAIRRO                 VARCHAR(40),
    NFL_TOMADOR_END_COMPL              VARCHAR(50),
    NFL_TOMADOR_CEP                    VARCHAR(9),
    NFL_TOMADOR_CIDADE                 VARCHAR(50),
    NFL_TOMADOR_UF                     VARCHAR(2),
    NFL_NT_DATAHORA_ENVIO              TIMESTAMP(0),
    NFL_VALOR                          NUMERIC(14,4) NOT NULL,
    NFL_DESCONTO_INCONDICIONAL         NUMERIC(14,4) NOT NULL,
    NFL_DESCONTO                       NUMERIC(14,4) NOT NULL,
    NFL_IMP_PIS                        NUMERIC(10,2),
    NFL_IMP_PIS_RET                    VARCHAR(1),
    NFL_IMP_COFINS                     NUMERIC(10,2),
    NFL_IMP_COFINS_RET                 VARCHAR(1),
    NFL_IMP_CSSL_RET                   VARCHAR(1),
    NFL_IMP_CSSL                       NUMERIC(10,2),
    NFL_IMP_INSS                       NUMERIC(14,4),
    NFL_IMP_INSS_RET                   VARCHAR(1),
    NFL_IMP_IRRF                       NUMERIC(10,2),
    NFL_IMP_IRRF_RET                   VARCHAR(1),
    NFL_ISS_RET                        VARCHAR(1),
    NFL_ISS                            NUMERIC(13,5),
    NFL_CTI_ITEM_SERV                  VARCHAR(7),
    NFL_CTI_COD_TRIB                   VARCHAR(30),
    NFL_ATV_COD                        VARCHAR(10),
    NFL_OBS                            VARCHAR(400),
    NFL_IMPOSTOS                       NUMERIC(14,4) NOT NULL,
    NFL_IMPOSTOS_RET                   VARCHAR(1),
    NFL_JUROS_MULTA                    NUMERIC(14,4) NOT NULL,
    NFL_USR_LOGIN                      VARCHAR(10),
    NFL_RPS_REAPROVEITAR               VARCHAR(1),
    NFL_DTHR_CANC                      TIMESTAMP(0),
    NFL_USR_LOGIN_CANC                 VARCHAR(10),
    NFL_NT_STATUS_UPLOAD               INTEGER,
    NFL_MOTIVO_CANC                    VARCHAR(40),
    NFL_CANC_MOT_COD                   VARCHAR(5),
    CONSTRAINT PK_NFL PRIMARY KEY (NFL_SERIE, NFL_NUM)
);

CREATE TABLE IF NOT EXISTS NFS (
    NFS_SERIE                          VARCHAR(1) NOT NULL,
    NFS_TIPO                           VARCHAR(2) NOT NULL,
    NFS_NUMERO                         INTEGER NOT NULL,
    NFS_NFL_SERIE                      VARCHAR(5),
    NFS_NFL_NUM                        INTEGER,
    NFS_NFL_SERIE_MEDICO               VARCHAR(5),
    NFS_NFL_NUM_MEDICO                 INTEGER,
    CONSTRAINT PK_NFS PRIMARY KEY (NFS_SERIE, NFS_TIPO, NFS_NUMERO)
);

CREATE TABLE IF NOT EXISTS MNS (
    MNS_SERIE                          INTEGER NOT NULL,
    MNS_NUM                            INTEGER NOT NULL,
    MNS_NFL_SERIE                      VARCHAR(5),
    MNS_NFL_NUM                        INTEGER,
    CONSTRAINT PK_MNS PRIMARY KEY (MNS_SERIE, MNS_NUM)
);

CREATE TABLE IF NOT EXISTS MTE (
    MTE_SERIE                          INTEGER NOT NULL,
    MTE_SEQ                            INTEGER NOT NULL,
    MTE_IND_PAC_RESP                   VARCHAR(1),
    MTE_FIS_JUR                        VARCHAR(1),
    MTE_NFS_SERIE                      VARCHAR(1),
    MTE_NFS_TIPO                       VARCHAR(2),
    MTE_NFS_NUMERO                     INTEGER,
    MTE_NUM_CPF                        VARCHAR(12),
    MTE_NUM_CGC                        VARCHAR(16),
    MTE_RESP_NOME                      VARCHAR(70),
    MTE_RESP_ENDER                     VARCHAR(100),
    MTE_RESP_END_NUM                   NUMERIC(18,0),
    MTE_RESP_BAIRRO                    VARCHAR(100),
    MTE_RESP_CEP                       VARCHAR(9),
    MTE_CDE_COD                        NUMERIC(8,0),
    MTE_RESP_EMAIL                     VARCHAR(100),
    MTE_INSC_MUN                       VARCHAR(30),
    MTE_INSC_EST                       VARCHAR(20),
    MTE_RESP_PAC_REG                   INTEGER,
    MTE_RESP_FONE                      VARCHAR(14),
    MTE_PAC_REG                        INTEGER NOT NULL,
    CONSTRAINT PK_MTE PRIMARY KEY (MTE_SERIE, MTE_SEQ)
);

CREATE TABLE IF NOT EXISTS NFX (
    NFX_NFL_SERIE                      VARCHAR(5) NOT NULL,
    NFX_NFL_NUM                        INTEGER NOT NULL,
    NFX_DTHR_REG                       TIMESTAMP(0) NOT NULL,
    NFX_NUMERO                         VARCHAR(100),
    NFX_CODIGO_VERIFICACAO             VARCHAR(150),
    NFX_XML                            TEXT,
    NFX_PDF                            BYTEA,
    NFX_ALIQ_IBS_UF                    NUMERIC(14,4),
    NFX_ALIQ_RED_UF                    NUMERIC(14,4),
    NFX_ALIQ_EF_UF                     NUMERIC(14,4),
    NFX_ALIQ_IBS_MUN                   NUMERIC(14,4),
    NFX_ALIQ_RED_MUN                   NUMERIC(14,4),
    NFX_ALIQ_EF_MUN                    NUMERIC(14,4),
    NFX_ALIQ_CBS                       NUMERIC(14,4),
    NFX_ALIQ_RED_CBS                   NUMERIC(14,4),
    NFX_ALIQ_EF_CBS                    NUMERIC(14,4),
    NFX_VALOR_IBS_TOT                  NUMERIC(14,4),
    NFX_VALOR_IBS_UF                   NUMERIC(14,4),
    NFX_VALOR_IBS_MUN                  NUMERIC(14,4),
    NFX_VALOR_CBS                      NUMERIC(14,4),
    CONSTRAINT PK_NFX PRIMARY KEY (NFX_NFL_SERIE, NFX_NFL_NUM)
);

CREATE TABLE IF NOT EXISTS PRIVINEX (
    PRIVINEX_ID                        INTEGER NOT NULL,
    PRIVINEX_TYPE                      VARCHAR(50),
    PRIVINEX_IP                        VARCHAR(50),
    PRIVINEX_REQUEST_TIME              TIMESTAMP(0),
    PRIVINEX_METHOD                    VARCHAR(50),
    PRIVINEX_PATH                      VARCHAR(200),
    PRIVINEX_QUERY_STRING              VARCHAR(200),
    PRIVINEX_REQUEST_HEADERS           TEXT,
    PRIVINEX_REQUEST_BODY              TEXT,
    PRIVINEX_RESPONSE_TIME             TIMESTAMP(0),
    PRIVINEX_STATUS_CODE               INTEGER,
    PRIVINEX_RESPONSE_BODY             TEXT,
    PRIVINEX_RESPONSE_MESSAGE          VARCHAR(200),
    CONSTRAINT PK_PRIVINEX PRIMARY KEY (PRIVINEX_ID)
);

CREATE TABLE IF NOT EXISTS CNT (
    CNT_TIPO                           VARCHAR(20) NOT NULL,
    CNT_SERIE                          SMALLINT NOT NULL,
    CNT_NUM                            INTEGER,
    CONSTRAINT PK_CNT PRIMARY KEY (CNT_TIPO, CNT_SERIE)
);

CREATE TABLE IF NOT EXISTS CFG (
    CFG_CHAVE                          VARCHAR(30) NOT NULL,
    CFG_VALOR                          VARCHAR(255),
    CONSTRAINT PK_CFG PRIMARY KEY (CFG_CHAVE)
);

CREATE TABLE IF NOT EXISTS INI (
    INI_SECAO                          VARCHAR(30) NOT NULL,
    INI_CHAVE                          VARCHAR(30) NOT NULL,
    INI_VALOR                          VARCHAR(255),
    CONSTRAINT PK_INI PRIMARY KEY (INI_SECAO, INI_CHAVE)
);
