namespace Swashbuckle.Examples
{
    /// <summary>
    /// Supplies a sample object that Swagger shows as an API example.
    /// </summary>
    public interface IExamplesProvider
    {
        /// <summary>
        /// Creates an example type instance.
        /// </summary>
        /// <returns>The example instance.</returns>
        object GetExamples();
    }
}
