/*
 * Base for services that call the remote API through a RestClient subclass T, which it creates
 * itself and wires with the logging repositories and the current request's headers. Subclasses
 * keep an endpoint segment and use the static JSON helpers to pull properties out of parsed
 * responses.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Settings;
using Microsoft.AspNetCore.Http;
using WelraTia.Common.Exceptions;
using WelraTia.Common.Rest;
using WelraTia.Common.DatabaseContext.Repository.Interface;

namespace WelraTia.Common.Service {
    public abstract class ServiceBase<T>
        where T : RestClient, new()
    {
        protected readonly string _endpointSegment;
        protected readonly T _restClient;

        protected ServiceBase(string galronixEndpointSegment,
                              IHttpContextAccessor context,
                              ICntRepository cntRepo,
                              IPrivinexRepository privinexRepo,
                              IIniService iniService)
        {
            this._endpointSegment = galronixEndpointSegment;
            this._restClient = new T();

            this._restClient.SetDb(cntRepo, privinexRepo, iniService);

            // Outside an HTTP request the accessor has no context, so Headers stays unset until
            // AplicaHeaders supplies some.
            var requestHeaders = context.HttpContext?.Request?.Headers;
            if( requestHeaders != null )
            {
                this._restClient.Headers = requestHeaders;
            }
        }

        protected void SetType(string type)
        {
            this._restClient.SetType(type);
        }

        protected void AplicaHeaders(HeaderDictionary headers)
        {
            this._restClient.Headers = headers;
        }


        /// <summary>
        /// Returns false instead of throwing when the parent is not an object, such as an array or
        /// null.
        /// </summary>
        protected static bool HasJsonElement(JsonElement parentJsonElement, string property)
        {
            if( parentJsonElement.ValueKind != JsonValueKind.Object )
            {
                return false;
            }

            return parentJsonElement.TryGetProperty(property, out JsonElement _);
        }

        /// <summary>
        /// Throws JsonResponseException naming the property both when the parent is not an object
        /// and when the property is missing.
        /// </summary>
        protected static JsonElement TryGetJsonElementOrThrowException(JsonElement parentJsonElement, string property)
        {
            if( parentJsonElement.ValueKind != JsonValueKind.Object )
            {
                throw new JsonResponseException(property);
            }

            bool wasFoundProperty = parentJsonElement.TryGetProperty(property, out JsonElement jsonElement);

            if( wasFoundProperty == false )
            {
                throw new JsonResponseException(property);
            }

            return jsonElement;
        }

        /// <summary>
        /// Any failure yields "". ToString gives a string's raw value or a number's text, so
        /// {"n":5} with property "n" gives "5".
        /// </summary>
        protected static string GetValorJson(JsonElement jsonElement, string property)
        {
            try
            {
                var processRequisicao = TryGetJsonElementOrThrowException(jsonElement, property);
                return processRequisicao.ToString() ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Throws when the property is missing or is not JSON true or false, since GetBoolean
        /// accepts only those.
        /// </summary>
        protected static bool GetValorJsonBool(JsonElement jsonElement, string property)
        {
            var processRequisicao = TryGetJsonElementOrThrowException(jsonElement, property);
            return processRequisicao.GetBoolean();
        }
    }
}
