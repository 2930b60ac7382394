// Stand-in for UnityEngine.WWW and WWWForm: no network; the next frame a validation server stand-in answers "false" (refused).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly int requestFrame;

        /// <summary>
        /// The form is ignored and nothing is sent, whereas Unity's WWW posts the form data to the
        /// url.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            requestFrame = Time.frameCount;
        }

        public string url { get; }
        public bool isDone => Time.frameCount > requestFrame;
        public string text => isDone ? "false" : "";
        public string error => null;
        public override bool keepWaiting => !isDone;

        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));

        // application/x-www-form-urlencoded
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
