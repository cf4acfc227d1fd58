// Part of the stand-in for Microsoft.ClearScript.Windows: the VBScript lexer, parser and evaluator.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Microsoft.ClearScript.Windows
{
    internal sealed class Interpreter
    {
        public readonly Dictionary<string, object> Globals = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, FunctionDef> _functions = new Dictionary<string, FunctionDef>(StringComparer.OrdinalIgnoreCase);

        public object Evaluate(string code)
        {
            var parser = new Parser(Lexer.Tokenize(code));
            Node expr = parser.ParseExpression();
            parser.ExpectEnd();
            return Unwrap(expr.Eval(new Scope(this, null)));
        }

        public void Execute(string code)
        {
            var parser = new Parser(Lexer.Tokenize(code));
            List<Stmt> body = parser.ParseProgram();
            foreach (FunctionDef f in parser.Functions) _functions[f.Name] = f;
            var scope = new Scope(this, null);
            foreach (Stmt s in body) if (s.Run(scope) != Flow.Normal) break;
        }

        private static object Unwrap(object value) { return value is HostType ? null : value; }

        #region Scope and values

        internal enum Flow { Normal, ExitFunction, ExitSub }

        internal sealed class Scope
        {
            public readonly Interpreter Engine;
            public readonly Dictionary<string, object> Locals;
            public readonly string FunctionName;

            public Scope(Interpreter engine, FunctionDef function)
            {
                Engine = engine;
                if (function != null)
                {
                    Locals = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    FunctionName = function.Name;
                }
            }

            public bool TryGet(string name, out object value)
            {
                if (Locals != null && Locals.TryGetValue(name, out value)) return true;
                return Engine.Globals.TryGetValue(name, out value);
            }

            public void Set(string name, object value)
            {
                if (Locals != null && (Locals.ContainsKey(name) || !Engine.Globals.ContainsKey(name))) Locals[name] = value;
                else Engine.Globals[name] = value;
            }

            public void Declare(string name)
            {
                if (Locals != null) { if (!Locals.ContainsKey(name)) Locals[name] = null; }
                else if (!Engine.Globals.ContainsKey(name)) Engine.Globals[name] = null;
            }
        }

        internal sealed class FunctionDef
        {
            public string Name;
            public bool IsFunction;
            public List<string> Params = new List<string>();
            public List<Stmt> Body = new List<Stmt>();

            public object Call(Interpreter engine, object[] args)
            {
                var scope = new Scope(engine, this);
                for (int i = 0; i < Params.Count; i++) scope.Locals[Params[i]] = i < args.Length ? args[i] : null;
                if (IsFunction) scope.Locals[Name] = null;
                foreach (Stmt s in Body) if (s.Run(scope) != Flow.Normal) break;
                object result;
                return IsFunction && scope.Locals.TryGetValue(Name, out result) ? result : null;
            }
        }

        #endregion

        #region Lexer

        internal enum Tok { Number, String, Ident, Op, NewLine, End }

        internal struct Token
        {
            public Tok Kind;
            public string Text;
            public object Value;
            public override string ToString() { return Kind + ":" + Text; }
        }

        internal static class Lexer
        {
            public static List<Token> Tokenize(string code)
            {
                var tokens = new List<Token>();
                int i = 0;
                code = code ?? string.Empty;
                while (i < code.Length)
                {
                    char c = code[i];
                    if (c == ' ' || c == '\t') { i++; continue; }
                    if (c == '_' && IsContinuation(code, i)) { while (i < code.Length && code[i] != '\n') i++; i++; continue; }
                    if (c == '\r' || c == '\n' || c == ':')
                    {
                        tokens.Add(new Token { Kind = Tok.NewLine, Text = "\n" });
                        i++;
                        continue;
                    }
                    if (c == '\'') { while (i < code.Length && code[i] != '\n') i++; continue; }
                    if (c == '"')
                    {
                        var sb = new System.Text.StringBuilder();
                        i++;
                        while (true)
                        {
                            if (i >= code.Length) throw new ScriptEngineException("Unterminated string constant");
                            if (code[i] == '"')
                            {
                                if (i + 1 < code.Length && code[i + 1] == '"') { sb.Append('"'); i += 2; continue; }
                                i++;
                                break;
                            }
                            sb.Append(code[i++]);
                        }
                        tokens.Add(new Token { Kind = Tok.String, Text = sb.ToString(), Value = sb.ToString() });
                        continue;
                    }
                    if (char.IsDigit(c) || (c == '.' && i + 1 < code.Length && char.IsDigit(code[i + 1])))
                    {
                        int start = i;
                        while (i < code.Length && (char.IsDigit(code[i]) || code[i] == '.')) i++;
                        if (i < code.Length && (code[i] == 'e' || code[i] == 'E'))
                        {
                            i++;
                            if (i < code.Length && (code[i] == '+' || code[i] == '-')) i++;
                            while (i < code.Length && char.IsDigit(code[i])) i++;
                        }
                        string text = code.Substring(start, i - start);
                        tokens.Add(new Token { Kind = Tok.Number, Text = text, Value = NumberValue(text) });
                        continue;
                    }
                    if (c == '&' && i + 1 < code.Length && (code[i + 1] == 'H' || code[i + 1] == 'h'))
                    {
                        int start = i + 2;
                        i = start;
                        while (i < code.Length && Uri.IsHexDigit(code[i])) i++;
                        if (i < code.Length && code[i] == '&') i++;
                        string hex = code.Substring(start, i - start).TrimEnd('&');
                        tokens.Add(new Token { Kind = Tok.Number, Text = hex, Value = (int)Convert.ToInt64(hex, 16) });
                        continue;
                    }
                    if (char.IsLetter(c) || c == '_' || c == '[')
                    {
                        int start = i;
                        string name;
                        if (c == '[')
                        {
                            int close = code.IndexOf(']', i);
                            name = code.Substring(i + 1, close - i - 1);
                            i = close + 1;
                        }
                        else
                        {
                            while (i < code.Length && (char.IsLetterOrDigit(code[i]) || code[i] == '_')) i++;
                            name = code.Substring(start, i - start);
                        }
                        if (string.Equals(name, "rem", StringComparison.OrdinalIgnoreCase)) { while (i < code.Length && code[i] != '\n') i++; continue; }
                        tokens.Add(new Token { Kind = Tok.Ident, Text = name });
                        continue;
                    }
                    string two = i + 1 < code.Length ? code.Substring(i, 2) : null;
                    if (two == "<>" || two == "<=" || two == ">=")
                    {
                        tokens.Add(new Token { Kind = Tok.Op, Text = two });
                        i += 2;
                        continue;
                    }
                    if ("+-*/\\^&=<>(),.".IndexOf(c) >= 0)
                    {
                        tokens.Add(new Token { Kind = Tok.Op, Text = c.ToString() });
                        i++;
                        continue;
                    }
                    throw new ScriptEngineException($"Invalid character '{c}'");
                }
                tokens.Add(new Token { Kind = Tok.End, Text = "" });
                return tokens;
            }

            private static bool IsContinuation(string code, int i)
            {
                if (i > 0 && !char.IsWhiteSpace(code[i - 1])) return false;
                int j = i + 1;
                while (j < code.Length && (code[j] == ' ' || code[j] == '\t')) j++;
                return j >= code.Length || code[j] == '\r' || code[j] == '\n';
            }

            private static object NumberValue(string text)
            {
                if (text.IndexOfAny(new[] { '.', 'e', 'E' }) < 0)
                {
                    long l = long.Parse(text, CultureInfo.InvariantCulture);
                    if (l >= int.MinValue && l <= int.MaxValue) return (int)l;
                    return (double)l;
                }
                return double.Parse(text, CultureInfo.InvariantCulture);
            }
        }

        #endregion

        #region Parser

        internal sealed class Parser
        {
            private readonly List<Token> _t;
            private int _p;
            public readonly List<FunctionDef> Functions = new List<FunctionDef>();

            public Parser(List<Token> tokens) { _t = tokens; }

            private Token Cur { get { return _t[_p]; } }

            private bool IsOp(string op) { return Cur.Kind == Tok.Op && Cur.Text == op; }

            private bool IsKw(string kw) { return Cur.Kind == Tok.Ident && string.Equals(Cur.Text, kw, StringComparison.OrdinalIgnoreCase); }

            private bool IsKwAt(int offset, string kw)
            {
                Token t = _t[Math.Min(_p + offset, _t.Count - 1)];
                return t.Kind == Tok.Ident && string.Equals(t.Text, kw, StringComparison.OrdinalIgnoreCase);
            }

            private void Expect(string op)
            {
                if (!IsOp(op)) throw new ScriptEngineException($"Expected '{op}' but found '{Cur.Text}'");
                _p++;
            }

            private void ExpectKw(string kw)
            {
                if (!IsKw(kw)) throw new ScriptEngineException($"Expected '{kw}' but found '{Cur.Text}'");
                _p++;
            }

            public void ExpectEnd()
            {
                while (Cur.Kind == Tok.NewLine) _p++;
                if (Cur.Kind != Tok.End) throw new ScriptEngineException($"Expected end of statement but found '{Cur.Text}'");
            }

            private void SkipNewLines() { while (Cur.Kind == Tok.NewLine) _p++; }

            public List<Stmt> ParseProgram()
            {
                var body = ParseBlock(() => Cur.Kind == Tok.End);
                return body;
            }

            private List<Stmt> ParseBlock(Func<bool> atEnd)
            {
                var list = new List<Stmt>();
                while (true)
                {
                    SkipNewLines();
                    if (Cur.Kind == Tok.End || atEnd()) return list;
                    Stmt s = ParseStatement();
                    if (s != null) list.Add(s);
                }
            }

            private Stmt ParseStatement()
            {
                if (IsKw("Option")) { while (Cur.Kind != Tok.NewLine && Cur.Kind != Tok.End) _p++; return null; }
                if (IsKw("Public") || IsKw("Private")) _p++;
                if (IsKw("Function") || IsKw("Sub")) { ParseFunction(); return null; }
                if (IsKw("Dim") || IsKw("Const"))
                {
                    bool isConst = IsKw("Const");
                    _p++;
                    var names = new List<string>();
                    Node init = null;
                    while (true)
                    {
                        names.Add(Cur.Text);
                        _p++;
                        if (IsOp("(")) { while (!IsOp(")")) _p++; _p++; }
                        if (isConst && IsOp("=")) { _p++; init = ParseExpression(); }
                        if (!IsOp(",")) break;
                        _p++;
                    }
                    Node value = init;
                    return new Stmt(scope => { foreach (string n in names) { scope.Declare(n); if (value != null) scope.Set(n, value.Eval(scope)); } return Flow.Normal; });
                }
                if (IsKw("Exit"))
                {
                    _p++;
                    bool isFunction = IsKw("Function");
                    _p++;
                    return new Stmt(scope => isFunction ? Flow.ExitFunction : Flow.ExitSub);
                }
                if (IsKw("If")) return ParseIf();
                if (IsKw("Call")) { _p++; Node call = ParsePostfix(); return new Stmt(scope => { call.Eval(scope); return Flow.Normal; }); }
                if (IsKw("Set")) _p++;
                if (IsKw("On") && IsKwAt(1, "Error")) { while (Cur.Kind != Tok.NewLine && Cur.Kind != Tok.End) _p++; return null; }

                Node target = ParsePostfix();
                if (IsOp("="))
                {
                    _p++;
                    Node value = ParseExpression();
                    var name = target as NameNode;
                    if (name == null) throw new ScriptEngineException("Only variables can be assigned");
                    return new Stmt(scope => { scope.Set(name.Name, value.Eval(scope)); return Flow.Normal; });
                }
                // A call statement: arguments may follow without parentheses.
                var args = new List<Node>();
                if (Cur.Kind != Tok.NewLine && Cur.Kind != Tok.End && !IsKw("Else"))
                {
                    args.Add(ParseExpression());
                    while (IsOp(",")) { _p++; args.Add(ParseExpression()); }
                }
                Node callTarget = args.Count == 0 ? target : new CallNode(target, args);
                return new Stmt(scope => { callTarget.Eval(scope); return Flow.Normal; });
            }

            private void ParseFunction()
            {
                var f = new FunctionDef { IsFunction = IsKw("Function") };
                _p++;
                f.Name = Cur.Text;
                _p++;
                if (IsOp("("))
                {
                    _p++;
                    while (!IsOp(")"))
                    {
                        if (IsKw("ByVal") || IsKw("ByRef")) _p++;
                        f.Params.Add(Cur.Text);
                        _p++;
                        if (IsOp(",")) _p++;
                    }
                    _p++;
                }
                string kind = f.IsFunction ? "Function" : "Sub";
                f.Body = ParseBlock(() => IsKw("End") && IsKwAt(1, kind));
                ExpectKw("End");
                ExpectKw(kind);
                Functions.Add(f);
            }

            private Stmt ParseIf()
            {
                ExpectKw("If");
                Node cond = ParseExpression();
                ExpectKw("Then");
                var branches = new List<KeyValuePair<Node, List<Stmt>>>();
                List<Stmt> elseBody = null;
                if (Cur.Kind != Tok.NewLine)
                {
                    // Single-line If.
                    var thenBody = new List<Stmt>();
                    while (Cur.Kind != Tok.NewLine && Cur.Kind != Tok.End && !IsKw("Else")) { thenBody.Add(ParseStatement()); }
                    branches.Add(new KeyValuePair<Node, List<Stmt>>(cond, thenBody));
                    if (IsKw("Else"))
                    {
                        _p++;
                        elseBody = new List<Stmt>();
                        while (Cur.Kind != Tok.NewLine && Cur.Kind != Tok.End) elseBody.Add(ParseStatement());
                    }
                    if (IsKw("End") && IsKwAt(1, "If")) _p += 2;
                }
                else
                {
                    Func<bool> atBranchEnd = () => IsKw("ElseIf") || IsKw("Else") || (IsKw("End") && IsKwAt(1, "If"));
                    branches.Add(new KeyValuePair<Node, List<Stmt>>(cond, ParseBlock(atBranchEnd)));
                    while (true)
                    {
                        if (IsKw("ElseIf"))
                        {
                            _p++;
                            Node c = ParseExpression();
                            ExpectKw("Then");
                            branches.Add(new KeyValuePair<Node, List<Stmt>>(c, ParseBlock(atBranchEnd)));
                        }
                        else if (IsKw("Else"))
                        {
                            _p++;
                            elseBody = ParseBlock(atBranchEnd);
                        }
                        else
                        {
                            ExpectKw("End");
                            ExpectKw("If");
                            break;
                        }
                    }
                }
                branches.ForEach(b => b.Value.RemoveAll(s => s == null));
                elseBody?.RemoveAll(s => s == null);
                return new Stmt(scope =>
                {
                    List<Stmt> body = elseBody;
                    foreach (var b in branches) if (Conversions.ToBoolean(Deref(b.Key.Eval(scope)))) { body = b.Value; break; }
                    if (body != null) foreach (Stmt s in body) { Flow f = s.Run(scope); if (f != Flow.Normal) return f; }
                    return Flow.Normal;
                });
            }

            // Precedence from low to high: Imp, Eqv, Xor, Or, And, Not, comparison, &, + -, Mod, \, * /, unary -, ^
            public Node ParseExpression() { return ParseBinary(0); }

            private static readonly string[][] Levels =
            {
                new[] { "imp" }, new[] { "eqv" }, new[] { "xor" }, new[] { "or" }, new[] { "and" }, null,
                new[] { "=", "<>", "<", ">", "<=", ">=", "is" }, new[] { "&" }, new[] { "+", "-" }, new[] { "mod" }, new[] { "\\" }, new[] { "*", "/" },
            };

            private string CurOperator(string[] ops)
            {
                foreach (string op in ops)
                {
                    if (char.IsLetter(op[0]) ? IsKw(op) : IsOp(op)) return op;
                }
                return null;
            }

            private Node ParseBinary(int level)
            {
                if (level >= Levels.Length) return ParseUnary();
                if (Levels[level] == null)
                {
                    if (IsKw("Not")) { _p++; Node operand = ParseBinary(level); return new FuncNode(s => Operators.NotObject(Deref(operand.Eval(s)))); }
                    return ParseBinary(level + 1);
                }
                Node left = ParseBinary(level + 1);
                string op;
                while ((op = CurOperator(Levels[level])) != null)
                {
                    _p++;
                    Node right = ParseBinary(level + 1);
                    left = Binary(op, left, right);
                }
                return left;
            }

            private Node ParseUnary()
            {
                if (IsOp("-")) { _p++; Node operand = ParseUnary(); return new FuncNode(s => Operators.NegateObject(Deref(operand.Eval(s)))); }
                if (IsOp("+")) { _p++; return ParseUnary(); }
                Node left = ParsePostfix();
                if (IsOp("^")) { _p++; Node right = ParseUnary(); Node l = left; return new FuncNode(s => Operators.ExponentObject(Deref(l.Eval(s)), Deref(right.Eval(s)))); }
                return left;
            }

            private static Node Binary(string op, Node l, Node r)
            {
                Func<object, object, object> f;
                switch (op)
                {
                    case "imp": f = (a, b) => Operators.OrObject(Operators.NotObject(a), b); break;
                    case "eqv": f = (a, b) => Operators.NotObject(Operators.XorObject(a, b)); break;
                    case "xor": f = Operators.XorObject; break;
                    case "or": f = Operators.OrObject; break;
                    case "and": f = Operators.AndObject; break;
                    case "=": f = (a, b) => Operators.CompareObjectEqual(a, b, false); break;
                    case "<>": f = (a, b) => Operators.CompareObjectNotEqual(a, b, false); break;
                    case "<": f = (a, b) => Operators.CompareObjectLess(a, b, false); break;
                    case ">": f = (a, b) => Operators.CompareObjectGreater(a, b, false); break;
                    case "<=": f = (a, b) => Operators.CompareObjectLessEqual(a, b, false); break;
                    case ">=": f = (a, b) => Operators.CompareObjectGreaterEqual(a, b, false); break;
                    case "is": f = (a, b) => ReferenceEquals(a, b); break;
                    case "&": f = Operators.ConcatenateObject; break;
                    case "+": f = Operators.AddObject; break;
                    case "-": f = Operators.SubtractObject; break;
                    case "mod": f = Operators.ModObject; break;
                    case "\\": f = Operators.IntDivideObject; break;
                    case "*": f = Operators.MultiplyObject; break;
                    default: f = Operators.DivideObject; break;
                }
                return new FuncNode(s => f(Deref(l.Eval(s)), Deref(r.Eval(s))));
            }

            private Node ParsePostfix()
            {
                Node node = ParsePrimary();
                while (true)
                {
                    if (IsOp("("))
                    {
                        node = new CallNode(node, ParseArgs());
                    }
                    else if (IsOp("."))
                    {
                        _p++;
                        string member = Cur.Text;
                        _p++;
                        List<Node> args = IsOp("(") ? ParseArgs() : null;
                        node = new MemberNode(node, member, args);
                    }
                    else return node;
                }
            }

            private List<Node> ParseArgs()
            {
                Expect("(");
                var args = new List<Node>();
                if (!IsOp(")"))
                {
                    args.Add(ParseExpression());
                    while (IsOp(",")) { _p++; args.Add(ParseExpression()); }
                }
                Expect(")");
                return args;
            }

            private Node ParsePrimary()
            {
                Token t = Cur;
                switch (t.Kind)
                {
                    case Tok.Number:
                    case Tok.String:
                        _p++;
                        object v = t.Value;
                        return new FuncNode(s => v);
                    case Tok.Ident:
                        _p++;
                        switch (t.Text.ToLowerInvariant())
                        {
                            case "true": return new FuncNode(s => true);
                            case "false": return new FuncNode(s => false);
                            case "nothing":
                            case "empty":
                            case "null": return new FuncNode(s => null);
                        }
                        return new NameNode(t.Text);
                    case Tok.Op:
                        if (t.Text == "(")
                        {
                            _p++;
                            Node inner = ParseExpression();
                            Expect(")");
                            return new FuncNode(s => Deref(inner.Eval(s)));
                        }
                        break;
                }
                throw new ScriptEngineException($"Syntax error at '{t.Text}'");
            }
        }

        #endregion

        #region Nodes

        internal delegate Flow StmtRun(Scope scope);

        internal sealed class Stmt
        {
            private readonly StmtRun _run;
            public Stmt(StmtRun run) { _run = run; }
            public Flow Run(Scope scope) { return _run(scope); }
        }

        internal abstract class Node
        {
            public abstract object Eval(Scope scope);
        }

        internal sealed class FuncNode : Node
        {
            private readonly Func<Scope, object> _f;
            public FuncNode(Func<Scope, object> f) { _f = f; }
            public override object Eval(Scope scope) { return _f(scope); }
        }

        /// <summary>A name not followed by arguments: a variable, a host object, or a call without arguments.</summary>
        internal sealed class NameNode : Node
        {
            public readonly string Name;
            public NameNode(string name) { Name = name; }

            public override object Eval(Scope scope)
            {
                object value;
                if (scope.Locals != null && scope.Locals.TryGetValue(Name, out value)) return value;
                FunctionDef f;
                if (scope.Engine._functions.TryGetValue(Name, out f)) return f.Call(scope.Engine, new object[0]);
                if (scope.TryGet(Name, out value)) return value;
                object result;
                if (Builtins.TryCall(Name, new object[0], out result)) return result;
                // An undeclared variable is Empty, as in VBScript without Option Explicit.
                return null;
            }

            public object Call(Scope scope, object[] args)
            {
                object value;
                if (scope.Locals != null && scope.Locals.TryGetValue(Name, out value)) return Binder.CallDefault(value, args);
                FunctionDef f;
                if (scope.Engine._functions.TryGetValue(Name, out f)) return f.Call(scope.Engine, args);
                if (scope.Engine.Globals.TryGetValue(Name, out value)) return Binder.CallDefault(value, args);
                object result;
                if (Builtins.TryCall(Name, args, out result)) return result;
                throw new ScriptEngineException($"Type mismatch: '{Name}'");
            }
        }

        internal sealed class CallNode : Node
        {
            private readonly Node _target;
            private readonly List<Node> _args;
            public CallNode(Node target, List<Node> args) { _target = target; _args = args; }

            public override object Eval(Scope scope)
            {
                object[] args = _args.Select(a => Deref(a.Eval(scope))).ToArray();
                var name = _target as NameNode;
                if (name != null) return name.Call(scope, args);
                var member = _target as MemberNode;
                if (member != null && member.Args == null) return member.Call(scope, args);
                return Binder.CallDefault(Deref(_target.Eval(scope)), args);
            }
        }

        internal sealed class MemberNode : Node
        {
            private readonly Node _target;
            private readonly string _member;
            public readonly List<Node> Args;
            public MemberNode(Node target, string member, List<Node> args) { _target = target; _member = member; Args = args; }

            public override object Eval(Scope scope)
            {
                return Call(scope, Args == null ? new object[0] : Args.Select(a => Deref(a.Eval(scope))).ToArray());
            }

            public object Call(Scope scope, object[] args)
            {
                object target = Deref(_target.Eval(scope));
                if (target == null) throw new ScriptEngineException($"Object required: '{_member}'");
                return Binder.CallMember(target, _member, args);
            }
        }

        private static object Deref(object value) { return value; }

        #endregion

        #region Binding to host objects

        internal static class Binder
        {
            private const BindingFlags Instance = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            private const BindingFlags Static = BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase;

            /// <summary>obj(args): a delegate is invoked, anything else is indexed through its default member.</summary>
            public static object CallDefault(object target, object[] args)
            {
                if (args.Length == 0) return target;
                if (target == null) throw new ScriptEngineException("Object required");
                var d = target as Delegate;
                if (d != null) return Invoke(d.Method.GetParameters(), a => d.DynamicInvoke(a), args, "delegate");
                if (target is HostType) throw new ScriptEngineException("Object doesn't support this property or method");
                var props = target.GetType().GetProperties(Instance).Where(p => p.GetIndexParameters().Length > 0 && p.CanRead).ToArray();
                if (props.Length > 0) return InvokeBest(props.Select(p => (MethodBase)p.GetGetMethod()).ToArray(), target, args, "default member");
                throw new ScriptEngineException($"Object doesn't support this property or method ({target.GetType().Name})");
            }

            public static object CallMember(object target, string name, object[] args)
            {
                var hostType = target as HostType;
                Type type = hostType != null ? hostType.Type : target.GetType();
                object instance = hostType != null ? null : target;
                BindingFlags flags = hostType != null ? Static : Instance;

                MethodInfo[] methods = type.GetMethods(flags).Where(m => !m.IsSpecialName && string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)).ToArray();
                if (methods.Length == 0)
                {
                    // A VB property with parameters (get_X) or the getter of a property.
                    methods = type.GetMethods(flags).Where(m => string.Equals(m.Name, "get_" + name, StringComparison.OrdinalIgnoreCase)).ToArray();
                    MethodInfo[] withArgs = methods.Where(m => m.GetParameters().Length > 0).ToArray();
                    if (args.Length > 0 && withArgs.Length > 0) return InvokeBest(withArgs, instance, args, name);
                    MethodInfo getter = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                    if (getter != null) return CallDefault(getter.Invoke(instance, null), args);
                    FieldInfo field = type.GetField(name, flags);
                    if (field != null) return CallDefault(field.GetValue(instance), args);
                    throw new ScriptEngineException($"Object doesn't support this property or method: '{name}'");
                }
                return InvokeBest(methods, instance, args, name);
            }

            private static object InvokeBest(MethodBase[] candidates, object instance, object[] args, string name)
            {
                // The overload whose parameters take the arguments most directly wins: the
                // argument's own type before object before a conversion.
                MethodBase best = null;
                object[] bestArgs = null;
                int bestCost = int.MaxValue;
                foreach (MethodBase m in candidates)
                {
                    object[] converted;
                    ParameterInfo[] ps = m.GetParameters();
                    if (!TryConvertArgs(ps, args, out converted)) continue;
                    int cost = 0;
                    for (int i = 0; i < args.Length && i < ps.Length; i++)
                    {
                        Type t = ps[i].ParameterType;
                        if (args[i] != null && t == args[i].GetType()) continue;
                        cost += t == typeof(object) || (args[i] != null && t.IsInstanceOfType(args[i])) ? 1 : 2;
                    }
                    if (ps.Length != args.Length) cost += 1;
                    if (cost < bestCost)
                    {
                        best = m;
                        bestArgs = converted;
                        bestCost = cost;
                    }
                }
                if (best == null) throw new ScriptEngineException($"Wrong number of arguments or invalid argument: '{name}'");
                try
                {
                    return best.Invoke(instance, bestArgs);
                }
                catch (TargetInvocationException ex)
                {
                    throw new ScriptEngineException(ex.InnerException.Message, ex.InnerException);
                }
            }

            private static object Invoke(ParameterInfo[] parameters, Func<object[], object> call, object[] args, string name)
            {
                object[] converted;
                if (!TryConvertArgs(parameters, args, out converted)) throw new ScriptEngineException($"Wrong number of arguments or invalid argument: '{name}'");
                try
                {
                    return call(converted);
                }
                catch (TargetInvocationException ex)
                {
                    throw new ScriptEngineException(ex.InnerException.Message, ex.InnerException);
                }
            }

            private static bool TryConvertArgs(ParameterInfo[] ps, object[] args, out object[] converted)
            {
                converted = new object[ps.Length];
                bool hasParams = ps.Length > 0 && ps[ps.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
                int fixedCount = hasParams ? ps.Length - 1 : ps.Length;
                if (args.Length > fixedCount && !hasParams) return false;
                try
                {
                    for (int i = 0; i < fixedCount; i++)
                    {
                        if (i < args.Length) converted[i] = ConvertTo(args[i], ps[i].ParameterType);
                        else if (ps[i].IsOptional) converted[i] = ps[i].DefaultValue;
                        else return false;
                    }
                    if (hasParams)
                    {
                        Type elementType = ps[ps.Length - 1].ParameterType.GetElementType();
                        int n = Math.Max(0, args.Length - fixedCount);
                        Array rest = Array.CreateInstance(elementType, n);
                        for (int i = 0; i < n; i++) rest.SetValue(ConvertTo(args[fixedCount + i], elementType), i);
                        converted[ps.Length - 1] = rest;
                    }
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            private static object ConvertTo(object value, Type type)
            {
                if (type == typeof(object)) return value;
                if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
                if (type.IsInstanceOfType(value)) return value;
                return Conversions.ChangeType(value, type);
            }
        }

        #endregion

        #region VBScript functions

        internal static class Builtins
        {
            public static bool TryCall(string name, object[] a, out object result)
            {
                result = null;
                switch (name.ToLowerInvariant())
                {
                    case "cint": result = (int)Conversions.ToShort(a[0]); return true;
                    case "clng": result = Conversions.ToInteger(a[0]); return true;
                    case "cdbl": result = Conversions.ToDouble(a[0]); return true;
                    case "csng": result = Conversions.ToSingle(a[0]); return true;
                    case "cstr": result = Conversions.ToString(a[0]); return true;
                    case "cbool": result = Conversions.ToBoolean(a[0]); return true;
                    case "cbyte": result = Conversions.ToByte(a[0]); return true;
                    case "len": result = Strings.Len(Conversions.ToString(a[0])); return true;
                    case "left": result = Strings.Left(Conversions.ToString(a[0]), Conversions.ToInteger(a[1])); return true;
                    case "right": result = Strings.Right(Conversions.ToString(a[0]), Conversions.ToInteger(a[1])); return true;
                    case "mid": result = a.Length > 2 ? Strings.Mid(Conversions.ToString(a[0]), Conversions.ToInteger(a[1]), Conversions.ToInteger(a[2])) : Strings.Mid(Conversions.ToString(a[0]), Conversions.ToInteger(a[1])); return true;
                    case "ucase": result = Strings.UCase(Conversions.ToString(a[0])); return true;
                    case "lcase": result = Strings.LCase(Conversions.ToString(a[0])); return true;
                    case "trim": result = Strings.Trim(Conversions.ToString(a[0])); return true;
                    case "instr": result = a.Length > 2 ? Strings.InStr(Conversions.ToInteger(a[0]), Conversions.ToString(a[1]), Conversions.ToString(a[2])) : Strings.InStr(Conversions.ToString(a[0]), Conversions.ToString(a[1])); return true;
                    case "abs": result = Operators.CompareObjectLess(a[0], 0, false) is bool neg && neg ? Operators.NegateObject(a[0]) : a[0]; return true;
                    case "int": result = Conversion.Int(Conversions.ToDouble(a[0])); return true;
                    case "fix": result = Conversion.Fix(Conversions.ToDouble(a[0])); return true;
                    case "round": result = Math.Round(Conversions.ToDouble(a[0]), a.Length > 1 ? Conversions.ToInteger(a[1]) : 0); return true;
                    case "isnumeric": result = Versioned.IsNumeric(a[0]); return true;
                    case "isnull":
                    case "isempty": result = a[0] == null; return true;
                    case "hex": result = Conversion.Hex(a[0]); return true;
                    case "chr": result = Strings.Chr(Conversions.ToInteger(a[0])).ToString(); return true;
                    case "asc": result = Strings.Asc(Conversions.ToString(a[0])); return true;
                    case "now": result = DateTime.Now; return true;
                }
                return false;
            }
        }

        #endregion
    }

    /// <summary>Raised for a script that cannot be parsed or run.</summary>
    public class ScriptEngineException : InvalidOperationException
    {
        public ScriptEngineException(string message) : base(message) { }
        public ScriptEngineException(string message, Exception inner) : base(message, inner) { }
    }
}
