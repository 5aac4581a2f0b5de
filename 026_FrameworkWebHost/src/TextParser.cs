/*
 * Replaces "@name" or "@@name" tokens, then "<%= expr %>" blocks, with values supplied by Request
 * handlers; with no handler the text is returned unchanged.
 */
using System;
using System.Text.RegularExpressions;

namespace Framework.WebHost
{
    class TextParser
    {
        public event ParserEventHandler Request;

        string[] _codePatterns = new string[]{
            @"@@?([a-zA-Z0-9_]+)",//@SelectBrowserFile 
            @"<%=\s*(.*?)\s*%>"//<%= Identity.GetFiles() %>
        };

        public string Parse(string text)
        {
            if (Request != null)
            {
                foreach (string pattern in _codePatterns)
                {
                    // The @ pattern runs first, so an @ token inside a <%= %> block is replaced
                    // before that block is matched.
                    text = Regex.Replace(text, pattern, Replace, RegexOptions.Singleline);
                }
            }
            return text;
        }

        string Replace(Match match)
        {
            string code = match.Groups[1].Value;             
            string prefix=GetPrefix(match.Value);
            // Handlers receive the captured code and its prefix and must set Value, which replaces
            // the whole match.
            ParserEventArgs e = new ParserEventArgs(code,prefix);
            Request(this, e);
            return e.Value;                    
        }      
        
        string GetPrefix(string code)
        {    
            if (code.StartsWith("<%=")) return "<%=";        
            // "@@" must be tested before "@", which also matches it.
            if (code.StartsWith("@@")) return "@@";
            if (code.StartsWith("@")) return "@";
            return string.Empty;                   
        }        
    }
}
