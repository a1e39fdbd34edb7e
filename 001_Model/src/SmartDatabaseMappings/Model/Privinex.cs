/*
 * Maps table PRIVINEX to an EF Core entity keyed by the int Id, with request-side columns (type,
 * source, method, path, query string, headers, body, time) and response-side ones (time, status
 * code, body, message). As in the other entities, each string setter stores the result of the
 * inherited Truncate, with the limit taken from its StringLength attribute. The largest columns
 * get 4000, path, query string and message get 200, and the rest get 50.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
    [Table("PRIVINEX")]
    [PrimaryKey("Id")]
    public class Privinex : ModelBase
    {
        [Column("PRIVINEX_ID")]
        public int          Id              { get; set; }

        [Column("PRIVINEX_TYPE")]
        [StringLength(50)]
        public string      Type            {
            get => _type;
            set => _type = Truncate(value, 50);
        }
        private string _type;

        [Column("PRIVINEX_IP")]
        [StringLength(50)]
        public string      From            {
            // The property From maps to column PRIVINEX_IP, so LINQ queries use From while raw SQL
            // must use the column name.
            get => _from;
            set => _from = Truncate(value, 50);
        }
        private string _from;

        [Column("PRIVINEX_REQUEST_TIME")]
        public DateTime?    RequestTime     { get; set; }

        [Column("PRIVINEX_METHOD")]
        [StringLength(50)]
        public string      Method          {
            get => _method;
            set => _method = Truncate(value, 50);
        }
        private string _method;

        [Column("PRIVINEX_PATH")]
        [StringLength(200)]
        public string      Path            {
            get => _path;
            set => _path = Truncate(value, 200);
        }
        private string _path;

        [Column("PRIVINEX_QUERY_STRING")]
        [StringLength(200)]
        public string      QueryString     {
            get => _queryString;
            set => _queryString = Truncate(value, 200);
        }
        private string _queryString;

        [Column("PRIVINEX_REQUEST_HEADERS")]
        [StringLength(4000)]
        public string      RequestHeaders  {
            // Headers and both bodies share the 4000 limit, so each value passes through Truncate
            // with 4000 before it reaches its backing field.
            get => _requestHeaders;
            set => _requestHeaders = Truncate(value, 4000);
        }
        private string _requestHeaders;

        [Column("PRIVINEX_REQUEST_BODY")]
        [StringLength(4000)]
        public string      RequestBody     {
            get => _requestBody;
            set => _requestBody = Truncate(value, 4000);
        }
        private string _requestBody;

        /// <summary>
        /// ResponseTime and StatusCode are nullable value types, so a row can be saved with them
        /// null while the request columns are filled.
        /// </summary>
        [Column("PRIVINEX_RESPONSE_TIME")]
        public DateTime?    ResponseTime    { get; set; }

        [Column("PRIVINEX_STATUS_CODE")]
        public int?         StatusCode      { get; set; }

        [Column("PRIVINEX_RESPONSE_BODY")]
        [StringLength(4000)]
        public string      ResponseBody    {
            get => _responseBody;
            set => _responseBody = Truncate(value, 4000);
        }
        private string _responseBody;

        [Column("PRIVINEX_RESPONSE_MESSAGE")]
        [StringLength(200)]
        public string      ResponseMessage {
            get => _responseMessage;
            set => _responseMessage = Truncate(value, 200);
        }
        private string _responseMessage;
    }
}
