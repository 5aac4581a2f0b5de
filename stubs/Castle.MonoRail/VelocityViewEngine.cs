// Replacement for the NVelocity view engine of Castle MonoRail 1.0 RC (not the library itself), written for this
// project's .vm views: a small Velocity subset. $name, $!name (nothing when null), ${name} with .Member chains
// (properties, or keys of dictionaries); #if(..) #elseif(..) #else #end; #foreach($x in $list) .. #end with
// $velocityCount; #set($x = ..); #parse("view.vm"); ## and #* *# comments. Conditions: == != < > <= >= && || ! and parentheses,
// on references, "strings", 'strings', numbers, true, false; null is false, any other object true.
using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace Castle.MonoRail.Framework
{
    public class VelocityViewEngine
    {
        readonly string root;

        public VelocityViewEngine(string root) { this.root = root; }

        /// <summary>Renders Views/view.vm (names are lower case; '\' is '/'), inside Views/layouts/layout.vm as $childContent when a layout is given.</summary>
        public void Render(string view, string layout, IDictionary variables, TextWriter output)
        {
            string content = Merge(view, variables);
            if (layout != null)
            {
                variables["childContent"] = content;
                content = Merge("layouts/" + layout, variables);
            }
            output.Write(content);
        }

        string Merge(string view, IDictionary variables)
        {
            string file = Path.Combine(root, view.Replace('\\', '/').ToLowerInvariant() + ".vm");
            if (!File.Exists(file)) throw new FileNotFoundException("没有视图 " + view, file);
            StringWriter output = new StringWriter();
            new Template(this, File.ReadAllText(file), variables).Block(output, true);
            return output.ToString();
        }

        class Template
        {
            readonly VelocityViewEngine engine;
            readonly string s;
            readonly IDictionary vars;
            int p;

            public Template(VelocityViewEngine engine, string text, IDictionary variables) { this.engine = engine; s = text; vars = variables; }

            /// <summary>Renders (or, without emit, passes over) text up to #end, #else or #elseif, and gives that word.</summary>
            public string Block(TextWriter w, bool emit)
            {
                while (p < s.Length)
                {
                    if (At("##")) { p = s.IndexOf('\n', p) < 0 ? s.Length : s.IndexOf('\n', p) + 1; continue; }
                    if (At("#*")) { p = s.IndexOf("*#", p) < 0 ? s.Length : s.IndexOf("*#", p) + 2; continue; }
                    if (s[p] == '#')
                    {
                        int start = p++;
                        string word = Word();
                        switch (word)
                        {
                            case "end": case "else": case "elseif": return word;
                            case "if": If(w, emit); continue;
                            case "foreach": Foreach(w, emit); continue;
                            case "parse":
                                string view = (string)Paren();
                                if (emit) w.Write(engine.Merge(view.EndsWith(".vm") ? view.Substring(0, view.Length - 3) : view, vars));
                                continue;
                            case "set":
                                Expect('('); Expect('$');
                                string name = Word();
                                Expect('=');
                                object value = Or();
                                Expect(')');
                                // The value is stored even when it is null, replacing what the
                                // variable held before, whereas Velocity leaves the variable
                                // unchanged when the right side evaluates to null.
                                if (emit) vars[name] = value;
                                continue;
                        }
                        p = start;
                    }
                    else if (IsReference())
                    {
                        int start = p;
                        bool quiet = s[p + 1] == '!';
                        object value = Reference();
                        if (emit) w.Write(value != null ? value.ToString() : quiet ? "" : s.Substring(start, p - start));
                        continue;
                    }
                    if (emit) w.Write(s[p]);
                    p++;
                }
                return null;
            }

            void If(TextWriter w, bool emit)
            {
                bool condition = Truth(Paren()), done = false;
                while (true)
                {
                    bool take = emit && !done && condition;
                    string word = Block(w, take);
                    done |= take;
                    if (word == "elseif") condition = Truth(Paren());
                    else if (word == "else") condition = true;
                    else return;
                }
            }

            void Foreach(TextWriter w, bool emit)
            {
                Expect('('); Expect('$');
                string name = Word();
                Skip();
                if (Word() != "in") throw Error("in");
                IEnumerable items = Or() as IEnumerable;
                Expect(')');
                int body = p, count = 0;
                if (emit && items != null)
                    foreach (object item in items)
                    {
                        p = body;
                        vars[name] = item;
                        vars["velocityCount"] = ++count;
                        Block(w, true);
                    }
                if (count == 0) { p = body; Block(w, false); }
            }

            object Paren() { Expect('('); object v = Or(); Expect(')'); return v; }

            object Or()
            {
                object v = And();
                while (Skip() && At("||")) { p += 2; bool r = Truth(And()); v = Truth(v) || r; }
                return v;
            }

            object And()
            {
                object v = Not();
                while (Skip() && At("&&")) { p += 2; bool r = Truth(Not()); v = Truth(v) && r; }
                return v;
            }

            object Not()
            {
                Skip();
                if (At("!") && !At("!=")) { p++; return !Truth(Not()); }
                object left = Primary();
                Skip();
                foreach (string op in new[] { "==", "!=", ">=", "<=", ">", "<" })
                    if (At(op))
                    {
                        p += op.Length;
                        object right = Primary();
                        if (op == "==" || op == "!=") return Same(left, right) == (op == "==");
                        int c = Convert.ToDecimal(left).CompareTo(Convert.ToDecimal(right));
                        return op == ">=" ? c >= 0 : op == "<=" ? c <= 0 : op == ">" ? c > 0 : c < 0;
                    }
                return left;
            }

            object Primary()
            {
                Skip();
                if (At("(")) return Paren();
                if (IsReference()) return Reference();
                if (At("\"") || At("'"))
                {
                    int end = s.IndexOf(s[p], p + 1);
                    string text = s.Substring(p + 1, end - p - 1);
                    p = end + 1;
                    return text;
                }
                int start = p;
                if (At("-")) p++;
                while (p < s.Length && (IsName(s[p]) || s[p] == '.')) p++;
                string token = s.Substring(start, p - start);
                if (token == "true" || token == "false") return token == "true";
                decimal number;
                if (decimal.TryParse(token, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out number)) return number;
                throw Error("a value");
            }

            bool IsReference()
            {
                int i = p + 1;
                if (i < s.Length && s[i] == '!') i++;
                if (i < s.Length && s[i] == '{') i++;
                return s[p] == '$' && i < s.Length && IsName(s[i]) && !char.IsDigit(s[i]);
            }

            object Reference()
            {
                p++;
                if (At("!")) p++;
                bool brace = At("{");
                if (brace) p++;
                object value = vars[Word()];
                // Each step after a dot only reads a property or a dictionary key in this stub, so
                // a method call such as $x.Method() reads as a missing property and comes out as
                // its own text, unlike NVelocity, which invokes the method.
                while (At(".") && p + 1 < s.Length && IsName(s[p + 1]) && !char.IsDigit(s[p + 1]))
                {
                    p++;
                    value = Member(value, Word());
                }
                if (brace) Expect('}');
                return value;
            }

            static object Member(object target, string name)
            {
                if (target == null) return null;
                IDictionary dictionary = target as IDictionary;
                if (dictionary != null) return dictionary[name];
                PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                return property?.GetValue(target, null);
            }

            static bool Truth(object v) { return v is bool ? (bool)v : v != null; }

            static bool Same(object a, object b)
            {
                if (a == null || b == null) return a == b;
                decimal x, y;
                if (a is IConvertible && b is IConvertible && !(a is string && b is string) && decimal.TryParse(a.ToString(), out x) && decimal.TryParse(b.ToString(), out y)) return x == y;
                return a.ToString() == b.ToString();
            }

            string Word()
            {
                int start = p;
                while (p < s.Length && IsName(s[p])) p++;
                return s.Substring(start, p - start);
            }

            static bool IsName(char c) { return c < 128 && char.IsLetterOrDigit(c) || c == '_'; }

            bool At(string text) { return string.CompareOrdinal(s, p, text, 0, text.Length) == 0; }
            bool Skip() { while (p < s.Length && char.IsWhiteSpace(s[p])) p++; return true; }

            void Expect(char c)
            {
                Skip();
                if (p >= s.Length || s[p] != c) throw Error("'" + c + "'");
                p++;
            }

            Exception Error(string expected)
            {
                return new FormatException(string.Format("视图第 {0} 行：应为 {1}", s.Substring(0, Math.Min(p, s.Length)).Split('\n').Length, expected));
            }
        }
    }
}
