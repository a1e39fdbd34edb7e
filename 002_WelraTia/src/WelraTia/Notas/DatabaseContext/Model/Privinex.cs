using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// Tabela de log de API (webapi messages log - PRIVINEX)
    /// </summary>
    [Table("PRIVINEX")]
    [PrimaryKey(nameof(PrivinexId))]
    public class Privinex : ModelBase
    {
        /// <summary>
        /// Field names do not always match the column names, e.g. _from backs PRIVINEX_IP and _type
        /// backs PRIVINEX_TYPE. The trailing comments give the mapping.
        /// </summary>
        private string _type;// PRIVINEX_TYPE
        private string _from;// PRIVINEX_IP
        private string _method;// PRIVINEX_METHOD
        private string _path;// PRIVINEX_PATH
        private string _queryString;// PRIVINEX_QUERY_STRING
        private string _requestHeaders;// PRIVINEX_REQUEST_HEADERS
        private string _requestBody;// PRIVINEX_REQUEST_BODY
        private string _responseBody;// PRIVINEX_RESPONSE_BODY
        private string _responseMessage;// PRIVINEX_RESPONSE_MESSAGE

        /// <summary>
        /// Chave primária da tabela de log de API (PRIVINEX_ID).
        /// </summary>
        [Column("PRIVINEX_ID")]
        public int PrivinexId { get; set; }// PRIVINEX_ID int4

        /// <summary>
        /// Classificação do tipo de registro de log.
        /// </summary>
        [Column("PRIVINEX_TYPE")]
        [StringLength(50)]
        public string PrivinexType
        {
            get { return _type?.Trim(); }
            set { _type = Normalize(value, 50); }
        }// PRIVINEX_TYPE VARCHAR(50)

        /// <summary>
        /// Origem (IP) do request.
        /// </summary>
        [Column("PRIVINEX_IP")]
        [StringLength(50)]
        public string PrivinexIp
        {
            // The IP is read trimmed. Its 50-character width fits both IPv4 and IPv6 text forms.
            get { return _from?.Trim(); }
            set { _from = Normalize(value, 50); }
        }// PRIVINEX_IP VARCHAR(50)

        /// <summary>
        /// Data do request HTTP para a API. Timestamp NULL.
        /// </summary>
        [Column("PRIVINEX_REQUEST_TIME")]
        public DateTime? PrivinexRequestTime { get; set; }// PRIVINEX_REQUEST_TIME timestamp

        /// <summary>
        /// Método do request HTTP para a API. VARCHAR(50).
        /// </summary>
        [Column("PRIVINEX_METHOD")]
        [StringLength(50)]
        public string PrivinexMethod
        {
            get { return _method?.Trim(); }
            set { _method = Normalize(value, 50); }
        }// PRIVINEX_METHOD VARCHAR(50)

        /// <summary>
        /// Path do request HTTP para a API. VARCHAR(200).
        /// </summary>
        [Column("PRIVINEX_PATH")]
        [StringLength(200)]
        public string PrivinexPath
        {
            get { return _path?.Trim(); }
            set { _path = Normalize(value, 200); }
        }// PRIVINEX_PATH varchar(200)

        /// <summary>
        /// Querystring do request HTTP para a API. VARCHAR(200).
        /// </summary>
        [Column("PRIVINEX_QUERY_STRING")]
        [StringLength(200)]
        public string PrivinexQueryString
        {
            get { return _queryString?.Trim(); }
            set { _queryString = Normalize(value, 200); }
        }// PRIVINEX_QUERY_STRING varchar(200)

        /// <summary>
        /// Dados informados no cabeçalho (header) do request HTTP para a API. TEXT.
        /// </summary>
        [Column("PRIVINEX_REQUEST_HEADERS")]
        [StringLength(4000)]
        public string PrivinexRequestHeaders
        {
            get { return _requestHeaders?.Trim(); }
            // 4000 is both the StringLength and the Normalize limit for this text column. Keep
            // them equal when changing either, as for the request and response bodies.
            set { _requestHeaders = Normalize(value, 4000); }
        }// PRIVINEX_REQUEST_HEADERS text

        /// <summary>
        /// Dados informados no body do request HTTP para a API. TEXT.
        /// </summary>
        [Column("PRIVINEX_REQUEST_BODY")]
        [StringLength(4000)]
        public string PrivinexRequestBody
        {
            get { return _requestBody?.Trim(); }
            // This uses the same 4000 limit as the headers and the response body. The getter
            // trims, so leading or trailing whitespace in a logged body is not returned.
            set { _requestBody = Normalize(value, 4000); }
        }// PRIVINEX_REQUEST_BODY text

        /// <summary>
        /// Data do response HTTP para a API. Timestamp NULL.
        /// </summary>
        [Column("PRIVINEX_RESPONSE_TIME")]
        public DateTime? PrivinexResponseTime { get; set; }// PRIVINEX_RESPONSE_TIME timestamp

        /// <summary>
        /// Código de status do response HTTP para a API. Integer NULL.
        /// </summary>
        [Column("PRIVINEX_STATUS_CODE")]
        public int? PrivinexStatusCode { get; set; }// PRIVINEX_STATUS_CODE int4

        /// <summary>
        /// Dados informados no body do response HTTP para a API. TEXT.
        /// </summary>
        [Column("PRIVINEX_RESPONSE_BODY")]
        [StringLength(4000)]
        public string PrivinexResponseBody
        {
            get { return _responseBody?.Trim(); }
            // The response body shares the 4000 limit. PrivinexStatusCode and PrivinexResponseTime
            // are nullable, so a request logged before any response leaves them null.
            set { _responseBody = Normalize(value, 4000); }
        }// PRIVINEX_RESPONSE_BODY text

        /// <summary>
        /// Mensagem do response HTTP para a API.
        /// </summary>
        [Column("PRIVINEX_RESPONSE_MESSAGE")]
        [StringLength(200)]
        public string PrivinexResponseMessage
        {
            get { return _responseMessage?.Trim(); }
            // The message is limited to 200, independent of the 4000-wide response body.
            set { _responseMessage = Normalize(value, 200); }
        }// PRIVINEX_RESPONSE_MESSAGE varchar(200)
    }
}
