/*
 * Base for a console program: subclasses register single-letter options and implement Main, then a
 * caller runs Enter with the arguments. Enter reads leading "-x" arguments until the first one
 * that is not a dash plus text, and puts the rest in m_opttail. A parse error, or a false
 * AdjustCmdLineOptions, prints the error, UsageLines and each option's syntax and description to
 * standard error and returns 1. An exception from Main is reported by its message, also with exit
 * code 1.
 */
using System;
using System.Collections.Generic;

namespace LR.App
{
    public abstract class CmdLineApp
    {
        record Option(char Letter, bool HasValue, bool Required, string DefaultText, string Syntax, string Description)
        {
            public string Value; // null when not on the command line
        }

        readonly List<Option> m_options = new List<Option>();

        protected string[] m_opttail; // the arguments after the options

        protected abstract string[] UsageLines { get; }

        protected abstract int Main();

        protected void AddCmdLineOption
            (
                string name, char letter, bool hasValue, bool required,
                string defaultText, string syntax, string description
            )
        {
            m_options.Add(new Option(letter, hasValue, required, defaultText, syntax, description));
        }

        protected virtual bool AdjustCmdLineOptions()
        {
            // By default the options pass when each required one was given.
            return m_options.TrueForAll(vopt => ! vopt.Required || vopt.Value != null);
        }

        protected bool IsOptionSet(char letter)
        {
            return Find(letter).Value != null;
        }

        protected long GetOption(char letter, long fallback)
        {
            Option vopt = Find(letter);
            // A value given on the command line wins over DefaultText; if the chosen text does not
            // parse, as with "two", fallback is returned.
            return long.TryParse(vopt.Value ?? vopt.DefaultText, out long vvalue) ? vvalue : fallback;
        }

        Option Find(char letter)
        {
            return m_options.Find(vopt => vopt.Letter == letter);
        }

        public int Enter(string[] args)
        {
            string verror = null;
            int vi = 0;
            for ( ; verror == null && vi < args.Length && args[vi].Length > 1 && args[vi][0] == '-'; vi ++ )
            {
                // Only exact two-character forms match, so "-ad" counts as unknown.
                Option vopt = args[vi].Length == 2 ? Find(args[vi][1]) : null;
                if ( vopt == null || vopt.HasValue && vi + 1 == args.Length )
                {
                    verror = (vopt == null ? "unknown option " : "no value for ") + args[vi];
                }
                else
                {
                    // Flags store "true" for IsOptionSet; a valued option takes the next argument
                    // even if it starts with '-'.
                    vopt.Value = vopt.HasValue ? args[++ vi] : "true";
                }
            }
            m_opttail = args[vi..];

            if ( verror != null || ! AdjustCmdLineOptions() )
            {
                if ( verror != null )
                {
                    Console.Error.WriteLine(verror);
                }
                Array.ForEach(UsageLines, Console.Error.WriteLine);
                m_options.ForEach(vopt => Console.Error.WriteLine("    {0,-12}{1}", vopt.Syntax, vopt.Description));
                return 1;
            }
            try
            {
                return Main();
            }
            catch ( Exception e )
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
