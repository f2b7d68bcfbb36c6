// Stand-in for Swagger.Net's operation-filter types (Swagger.Net is not served on NuGet): the document objects a filter edits, with only the fields CompareProxy sets.
using System.Collections.Generic;
using System.Web.Http.Description;

namespace Swagger.Net
{
    public interface IOperationFilter
    {
        void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription);
    }

    public class Operation
    {
        public string operationId;

        public IList<string> consumes = new List<string>();

        public IList<Parameter> parameters;
    }

    public class Parameter
    {
        public string name;

        public string @in;

        public string type;

        public string description;

        public bool? required;

        public object @default;

        public IList<object> @enum;
    }

    public class SchemaRegistry
    {
    }
}
