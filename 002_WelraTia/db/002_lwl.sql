-- Log table of the ERP (SMART) that APIUtils' request logger writes a row to for each logged request.

CREATE TABLE IF NOT EXISTS LWL (
    LWL_TABELA                         VARCHAR(30),
    LWL_CHAVE                          VARCHAR(50),
    LWL_B2B_PADRAO                     VARCHAR(30),
    LWL_USR_LOGIN                      VARCHAR(30),
    LWL_MSG                            VARCHAR(200)
);
