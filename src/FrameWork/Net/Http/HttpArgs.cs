/*
 * Stores HTTP request parameters as a map from name to object. Adding a name that is already
 * present keeps the first value, and removing a name that is absent does nothing.
 */
using System;
using System.Collections.Generic;

namespace FrameWork.Net.Http
{
    /**
	 * HTTP请求数据
	 */
    public class HttpArgs
    {

        private Dictionary<string, System.Object> args = new Dictionary<string, System.Object>();

        public HttpArgs()
        {
        }

        public int Length
        {
            get
            {
                return args.Count;
            }
        }

        public Dictionary<string, System.Object> Paramaters
        {
            get
            {
                // Returns the field itself rather than a copy, so callers who edit it skip the
                // duplicate check in AddArgs.
                return args;
            }
        }

        public void AddArgs(string name, System.Object value)
        {
            // A repeated name is ignored here instead of reaching Dictionary.Add, which would
            // throw.
            if (!args.ContainsKey(name))
            {
                args.Add(name, value);
            }
        }

        public void RemoveArgs(string name)
        {
            if (args.ContainsKey(name))
            {
                args.Remove(name);
            }
        }
    }
}
