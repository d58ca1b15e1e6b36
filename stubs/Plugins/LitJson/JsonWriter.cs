// Stand-in for LitJson's JsonWriter: writes compact JSON into a StringBuilder, call by call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LitJson
{
    public class JsonWriter
    {
        // Escapes what JSON requires (quotes, backslashes, control characters) and leaves other text,
        // Chinese included, as it is.
        private static readonly JsonSerializerOptions StringOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        // An object being written: how many members so far, and whether a property name waits for its value.
        private class Level
        {
            public int count;
            public bool nameWritten;
        }

        private readonly StringBuilder output;
        private readonly Stack<Level> levels = new Stack<Level>();
        private bool topValueWritten;

        public JsonWriter(StringBuilder sb)
        {
            output = sb;
        }

        public void WriteObjectStart()
        {
            BeginValue();
            output.Append('{');
            levels.Push(new Level());
        }

        public void WriteObjectEnd()
        {
            if (levels.Count == 0 || levels.Peek().nameWritten)
                throw new InvalidOperationException("JsonWriter: no object to end here");
            levels.Pop();
            output.Append('}');
        }

        public void WritePropertyName(string name)
        {
            if (levels.Count == 0 || levels.Peek().nameWritten)
                throw new InvalidOperationException("JsonWriter: a property name must be inside an object, before its value");
            Level level = levels.Peek();
            if (level.count > 0)
                output.Append(',');
            output.Append(Quote(name));
            output.Append(':');
            level.nameWritten = true;
        }

        public void Write(int number)
        {
            BeginValue();
            output.Append(number.ToString(CultureInfo.InvariantCulture));
        }

        public void Write(bool boolean)
        {
            BeginValue();
            output.Append(boolean ? "true" : "false");
        }

        // A null string is written as JSON null.
        public void Write(string str)
        {
            BeginValue();
            output.Append(str == null ? "null" : Quote(str));
        }

        public override string ToString()
        {
            return output.ToString();
        }

        /// <summary>
        /// A call in the wrong place throws InvalidOperationException here and in WriteObjectEnd
        /// and WritePropertyName, while LitJson reports the same mistakes with a JsonException.
        /// </summary>
        private void BeginValue()
        {
            if (levels.Count == 0)
            {
                if (topValueWritten)
                    throw new InvalidOperationException("JsonWriter: the JSON value is complete");
                topValueWritten = true;
                return;
            }
            Level level = levels.Peek();
            if (!level.nameWritten)
                throw new InvalidOperationException("JsonWriter: a value in an object needs its property name first");
            level.nameWritten = false;
            level.count++;
        }

        private static string Quote(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            return JsonSerializer.Serialize(text, StringOptions);
        }
    }
}
