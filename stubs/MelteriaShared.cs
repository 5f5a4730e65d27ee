/*
 * Stand-in for the maker's shared library (Melteria.Shared), not served here: ResultDto and its JSON.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using FluentResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;

namespace Melteria.Shared
{
    public class sharedHttpApiModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
            => context.Services.Configure<JsonOptions>(options => options.JsonSerializerOptions.Converters.Add(new FluentResultJsonConverter()));
    }

    public class FluentResultJsonConverter : JsonConverter<IResultBase>
    {
        public override bool CanConvert(Type typeToConvert) => typeof(IResultBase).IsAssignableFrom(typeToConvert);

        public override IResultBase Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => throw new NotSupportedException();

        public override void Write(Utf8JsonWriter writer, IResultBase result, JsonSerializerOptions options)
            => JsonSerializer.Serialize(writer, new
            {
                isSuccess = result.IsSuccess,
                errors = result.Errors.Select(e => new { message = e.Message }),
                value = result.IsSuccess ? result.GetType().GetProperty("ValueOrDefault")?.GetValue(result) : null
            }, options);
    }
}

namespace Melteria.Shared.Common
{
    public record ErrorDto(string Message, string? Code);

    public class ResultDto
    {
        public bool IsSuccess { get; set; }

        public List<ErrorDto> Errors { get; set; } = new();
    }

    public class ResultDto<T> : ResultDto
    {
        public T? Value { get; set; }
    }

    public static class ResultDtoExtensions
    {
        public static ResultDto ToResultDto(this Result result) => new() { IsSuccess = result.IsSuccess, Errors = ToErrors(result) };

        public static ResultDto<T> ToResultDto<T>(this Result<T> result)
            => new() { IsSuccess = result.IsSuccess, Errors = ToErrors(result), Value = result.ValueOrDefault };

        private static List<ErrorDto> ToErrors(IResultBase result)
            => result.Errors.Select(e => new ErrorDto(e.Message, e.Metadata.GetValueOrDefault("code")?.ToString())).ToList();
    }
}
