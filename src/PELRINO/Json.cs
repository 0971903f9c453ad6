namespace PELRINO
{
    public static class Json
    {
        /// <summary>
        /// JSON text of a dictionary of properties.
        /// </summary>
        public static string Serialize(object obj)
        {
            return System.Text.Json.JsonSerializer.Serialize(obj);
        }
    }
}
