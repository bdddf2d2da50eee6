/*
 * Samples a formula in x at evenly spaced points and returns the points for plotting as a polyline
 * graph. The formula text is split into tokens, and a shunting-yard pass turns them into a tree of
 * Term nodes: numbers, the parameter x, unary operations and binary operations. The tree is then
 * evaluated once per sample. Evaluation passes null upward, so division by zero, a root of a
 * negative number or another undefined step yields null instead of NaN, and such samples are left
 * out of the point list. Any exception while parsing leaves no tree, so every sample evaluates to
 * null and the list comes back empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace SolreVex.Grafix
{
    /// <summary>
    /// Graph whose points come from evaluating Function at Samples + 1 evenly spaced x values
    /// running from StartX to EndX.
    /// </summary>
    internal class FunctionGraph : Graph
    {
        /// <summary>
        /// 関数
        /// </summary>
        public string Function { get; set; }

        /// <summary>
        /// First x value sampled. It may be greater than EndX; then xstep is negative and sampling
        /// runs downward.
        /// </summary>
        public double StartX { get; set; } = 0.0;
        
        public double EndX { get; set; } = 100.0;

        /// <summary>
        /// Number of intervals, not points: 10 gives 11 samples. A value of 0 still samples StartX
        /// once, and a negative count yields no points, because the loop bound Samples + 1 is then
        /// zero or less.
        /// </summary>
        public int Samples { get; set; } = 10;

        /// <summary>
        /// Recomputed on every read: the formula is parsed again and all samples are evaluated
        /// afresh. Callers that read this twice pay twice and get two distinct lists with equal
        /// contents.
        /// </summary>
        public override List<Point> SampledPoints
        {
            get
            {
                List<Point> sampledPoints = new List<Point>();

                // A null or unparsable Function gives an interpreter whose Evaluate always returns
                // null, so the returned list is empty.
                FormulaInterpreter formula = new FormulaInterpreter(this.Function);

                // Dividing by at least 1 keeps a Samples value of 0 or below from dividing by
                // zero. For example, StartX 0, EndX 100 and Samples 10 give xstep 10.
                double xstep = (EndX - StartX) / Math.Max(1, Samples);
                for (uint i = 0; i < Samples + 1; i++)
                {
                    // x is computed from the index rather than by adding xstep repeatedly, so
                    // rounding error does not build up. In the example above, i = 10 lands exactly
                    // on 100.
                    double x = StartX + i * xstep;
                    double? y = formula.Evaluate(x);
                    // Samples where the formula is undefined are dropped rather than stored. The
                    // list may therefore hold fewer than Samples + 1 points, and the kept points
                    // on either side of a gap end up next to each other.
                    if (y.HasValue)
                    {
                        sampledPoints.Add(new Point(x, y.Value));
                    }
                }

                return sampledPoints;
            }
        }

        #region 関数解釈クラス
        /// <summary>
        /// 英語表記の関数風の記載を含んだ文字列から数値計算結果を得る。
        /// </summary>
        private class FormulaInterpreter
        {
            #region スタック計算で利用するTermの各種クラス

            /// <summary>
            /// スタック計算で利用するTermの抽象クラス
            /// </summary>
            private abstract class Term
            {
                #region Fundamental operations we are expected to support

                /// <summary>
                /// 数値を返す。パラメーターはXとのYの関数の解釈では、X軸のこと。
                /// </summary>
                public abstract double? Evaluate(double paramter);

                /// <summary>
                /// 表現した文字列を返す。
                /// </summary>
                public abstract string Print();

                #endregion Fundamental operations we are expected to support
            }
            /// <summary>
            /// 数ベースの抽象ではない親クラス
            /// </summary>
            private class Number : Term
            {
                private double value;
                public Number(double value)
                {
                    this.value = value;
                }

                /// <summary>
                /// 数値を返す。
                /// </summary>
                public override double? Evaluate(double parameter)
                {
                    return this.value;
                }

                /// <summary>
                /// 数値を文字列にして返す。
                /// </summary>
                public override string Print()
                {
                    // The invariant culture keeps the decimal point a dot, matching how numbers
                    // are parsed in Interpret.
                    return this.value.ToString(CultureInfo.InvariantCulture);
                }
            }
            /// <summary>
            /// 二項演算のクラス
            /// </summary>
            private class BinaryOp : Term
            {
                private string name;
                /// <summary>
                /// Returns null to mark an undefined result, such as division by zero. That null
                /// then passes up through every enclosing node.
                /// </summary>
                private Func<double, double, double?> op;
                private Term a;
                private Term b;
                public BinaryOp(string name, Func<double, double, double?> op, Term a, Term b)
                {
                    this.name = name;
                    this.op = op;
                    this.a = a;
                    this.b = b;
                }

                /// <summary>
                /// 二項演算実行
                /// </summary>
                public override double? Evaluate(double parameter)
                {
                    // Both operands are evaluated before the null check. If either one is
                    // undefined, the whole operation is undefined.
                    double? evalA = a.Evaluate(parameter);
                    double? evalB = b.Evaluate(parameter);
                    if (evalA.HasValue && evalB.HasValue)
                    {
                        return this.op(evalA.Value, evalB.Value);
                    }
                    else
                    {
                        return null;
                    }
                }

                public override string Print()
                {
                    // Every binary node is wrapped in parentheses, so the printed text shows the
                    // grouping the parser chose, for example (2^(3^2)).
                    return "(" + a.Print() + this.name + b.Print() + ")";
                }
            }
            /// <summary>
            /// 単項演算のクラス
            /// </summary>
            private class UnaryOp : Term
            {
                private string name;
                private Func<double, double?> op;
                private Term a;
                public UnaryOp(string name, Func<double, double?> op, Term a)
                {
                    this.name = name;
                    this.op = op;
                    this.a = a;
                }

                /// <summary>
                /// 単項演算実行
                /// </summary>
                public override double? Evaluate(double parameter)
                {
                    double? evalA = this.a.Evaluate(parameter);
                    if (evalA.HasValue)
                    {
                        return this.op(evalA.Value);
                    }
                    else
                    {
                        return null;
                    }
                }

                public override string Print()
                {
                    // Prints the stored name, so a prefix minus appears as neg(...).
                    return this.name + "(" + this.a.Print() + ")";
                }
            }

            /// <summary>
            /// Stands for the free variable. Whatever its name, Evaluate returns the value passed
            /// in; the name is used only by Print.
            /// </summary>
            private class Parameter : Term
            {
                private string name;
                /// <summary>
                /// パラメーター
                /// </summary>
                public Parameter(string name)
                {
                    this.name = name;
                }

                public override double? Evaluate(double parameter)
                {
                    return parameter;
                }

                public override string Print()
                {
                    return this.name;
                }
            }
            #endregion  スタック計算で利用するTermの各種クラス

            /// <summary>
            /// 逆ポーランド演算用クラス
            /// </summary>
            private Term term = null;

            /// <summary>
            /// コンストラクタで指示した表現の関数を解釈して、演算実行機能を元準備する。
            /// </summary>
            public FormulaInterpreter(string exp)
            {
                // Any exception from Interpret is swallowed and leaves term null. This covers a
                // null input, a closing bracket with no opening bracket, and an expression with no
                // tokens.
                try
                {
                    this.term = Interpret(exp);
                }
                catch
                {
                    this.term = null;
                }
            }

            /// <summary>
            /// 関数解釈された式に値を与え計算する。
            /// パラメーターはXとのYの関数の解釈では、X軸のこと。
            /// </summary>
            public double? Evaluate(double parameter)
            {
                // A failed parse makes every evaluation return null instead of throwing.
                if (this.term != null)
                {
                    return this.term.Evaluate(parameter);
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// 関数を文字列にして返す。
            /// </summary>
            public string Print()
            {
                if (this.term != null)
                {
                    return this.term.Print();
                }
                // null means the expression could not be parsed.
                return null;
            }

            /// <summary>
            /// 逆ポーランド演算実行クラスを作る。
            /// </summary>
            private Term Interpret(string exp)
            {
                // The capture groups make Regex.Split keep each operator and bracket as its own
                // token. The text between them (numbers, x, pi, function names) forms the other
                // tokens, and whitespace-only pieces are dropped. For "2*sin(x)" the tokens are 2,
                // *, sin, (, x and ).
                var tokens = System.Text.RegularExpressions.Regex.Split(exp, @"(-)|(\+)|(\*)|(\^)|(/)|(\()|(\))").Where(s => !string.IsNullOrWhiteSpace(s));

                // Shunting-yard state: outstack holds the subtrees built so far, and opstack holds
                // pending operators, function names and open brackets.
                var outstack = new Stack<Term>();
                var opstack = new Stack<string>();
                // True at the start and after an operator, function name or "(". A sign seen while
                // this is true is a prefix sign, not addition or subtraction.
                bool expectOperand = true;

                foreach (var byToken in tokens)
                {
                    var token = byToken.Trim();
                    double parsedNumberValue;
                    #region 数値なら、それを出力スタックに追加
                    // NumberStyles.Float with the invariant culture accepts forms such as 2.5 and
                    // 1e3.
                    if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedNumberValue))
                    {
                        outstack.Push(new Number(parsedNumberValue));
                        expectOperand = false;
                    }
                    #endregion 数値なら、それを出力スタックに追加
                    #region piなら、数値3.14を出力スタックに追加
                    else if (token == "pi")
                    {
                        outstack.Push(new Number(Math.PI));
                        expectOperand = false;
                    }
                    #endregion piなら、数値3.14を出力スタックに追加
                    #region xなら、パラメータ表記を出力スタックに追加
                    else if (token == "x")
                    {
                        outstack.Push(new Parameter(token));
                        expectOperand = false;
                    }
                    #endregion xなら、パラメータ表記を出力スタックに追加
                    #region 括弧以外の関数なら、演算スタックに追加
                    else if (token != "(" && token != ")")
                    {
                        // A sign where an operand is expected is a prefix operator: "-" becomes
                        // "neg" and "+" is skipped.
                        if (expectOperand && (token == "-" || token == "+"))
                        {
                            if (token == "-")
                            {
                                opstack.Push("neg");
                            }
                            continue;
                        }
                        // Before this operator is pushed, pending operators are popped if they
                        // bind tighter, or bind equally tight and are left-associative. So in
                        // 8-2-1 the first minus is applied before the second is pushed, giving
                        // ((8-2)-1) = 5. A ^ is not popped by another ^, so 2^3^2 becomes 2^(3^2)
                        // = 512.
                        while (opstack.Count > 0 && opstack.Peek() != "(" && (HasGreaterPrecedence(opstack.Peek(), token) || IsLeftAssociative(opstack.Peek(), token)))
                        {
                            Shift(outstack, opstack);
                        }
                        opstack.Push(token);
                        expectOperand = true;
                    }
                    #endregion 括弧以外の関数なら、演算スタックに追加
                    #region 括弧開始なら、演算スタックに追加
                    else if (token == "(")
                    {
                        // push effective brackets for better compilation,
                        // we don't compress (()()) nor ((())) into () and ()
                        // we can just do it, but.. be nice and respect user's definitions
                        opstack.Push(token);
                        expectOperand = true;
                    }
                    #endregion 括弧開始なら、演算スタックに追加
                    #region 括弧終了なら、先に積んだ演算スタックに追加
                    else if (token == ")")
                    {
                        // Closes a group: every operator pushed since the matching "(" is applied
                        // to the output.
                        while (opstack.Count > 0 && opstack.Peek() != "(")
                        {
                            Shift(outstack, opstack);
                        }
                        // Discards the "(" itself. If there was none, the loop above has emptied
                        // opstack, Pop throws, and the constructor catches the exception.
                        opstack.Pop();
                        expectOperand = false;
                    }
                    #endregion 括弧終了なら、先に積んだ演算スタックに追加
                }

                // Operators still pending are applied from the top of the stack down. An unmatched
                // "(" left here matches no case in Shift, so it is simply dropped.
                while (opstack.Count > 0)
                {
                    Shift(outstack, opstack);
                }

                // The top of outstack is the whole tree. An expression with no tokens leaves
                // outstack empty, Pop throws, and the constructor turns that into a null term.
                return outstack.Pop();
            }
            /// <summary>
            /// 演算順位番号（大きいほど優先度が高い）
            /// </summary>
            private int Precedence(string op)
            {
                // Function names and any other token fall to level 3, so they bind tighter than
                // every operator and apply to the bracket that follows them. neg shares level 2
                // with ^ but is not left-associative, so -2^2 parses as neg(2^2) = -4. In 2^-3,
                // neg is applied to 3 first, giving 2^(-3) = 0.125.
                if (op == "+" || op == "-") { return 0; ;}
                if (op == "*" || op == "/") { return 1; }
                if (op == "^" || op == "neg") { return 2; }
                return 3;
            }
            /// <summary>
            /// 順位の高低
            /// </summary>
            private bool HasGreaterPrecedence(string opA, string opB)
            {
                return Precedence(opA) > Precedence(opB);
            }
            /// <summary>
            /// 演算結合規則
            /// </summary>
            private bool IsLeftAssociative(string opA, string opB)
            {
                // Only + - * / count as left-associative; ^ and neg therefore group from the
                // right.
                return Precedence(opA) == Precedence(opB) && (opA == "+" || opA == "-" || opA == "*" || opA == "/");
            }

            /// <summary>
            /// 演算処理本体
            /// </summary>
            private void Shift(Stack<Term> outStack, Stack<string> opStack)
            {
                // Builds one tree node from the top operator. It becomes a binary node if it names
                // a binary operator and at least two subtrees exist; otherwise it becomes a unary
                // node on the top subtree. op is set to null once used, so the second stage is
                // skipped.
                string op = opStack.Pop();

                if (outStack.Count > 1 && !string.IsNullOrEmpty(op))
                {
                    Func<double, double, double?> binop = null;
                    switch (op)
                    {
                        case "+":
                            binop = (a, b) => a + b;
                            break;
                        case "-":
                            binop = (a, b) => a - b;
                            break;
                        case "*":
                            binop = (a, b) => a * b;
                            break;
                        case "/":
                            // Division by exactly zero gives null rather than infinity.
                            binop = (a, b) => b == 0 ? (double?)null : a / b;
                            break;
                        case "^":
                            // A negative base with an exponent of magnitude below 1 or a
                            // non-integer exponent gives null instead of NaN.
                            binop = (a, b) => a < 0 && (Math.Abs(b) < 1 || b != Math.Floor(b)) ? (double?)null : Math.Pow(a, b);
                            break;
                    }
                    if (binop != null)
                    {
                        // The top of the stack is the right operand, so it is popped first. For
                        // 8-2, termB is 2 and termA is 8.
                        var termB = outStack.Pop();
                        var termA = outStack.Pop();

                        Term term = new BinaryOp(op, binop, termA, termB);
                        outStack.Push(term);
                        op = null;
                    }
                }
                // Reached with op still set when the operator is unary only (neg or a function
                // name) or when just one subtree is available. In that case + and - act as
                // identity and negation. A name that matches no case is popped and dropped,
                // leaving its operand unchanged.
                if (outStack.Count > 0 && !string.IsNullOrEmpty(op))
                {
                    Func<double, double?> unaryop = null;
                    switch (op)
                    {
                        case "+":
                            unaryop = a => a;
                            break;
                        case "-":
                        case "neg":
                            unaryop = a => -a;
                            break;
                        case "sin":
                            unaryop = a => Math.Sin(a);
                            break;
                        case "cos":
                            unaryop = a => Math.Cos(a);
                            break;
                        case "tan":
                            // Yields null only when 2a/π modulo 2 is exactly 1. For a = Math.PI /
                            // 2 the quotient is exactly 1, so tan(pi/2) comes out undefined rather
                            // than as a huge finite number.
                            unaryop = a => (2.0 * a / Math.PI) % 2 != 1 ? Math.Tan(a) : (double?)null;
                            break;
                        case "sqrt":
                            // Square roots of negative numbers give null instead of NaN.
                            unaryop = a => a >= 0 ? Math.Sqrt(a) : (double?)null;
                            break;
                    }
                    if (unaryop != null)
                    {
                        // The operand is popped inside the constructor call and the new node is
                        // pushed in its place, so the stack depth stays the same.
                        outStack.Push(new UnaryOp(op, unaryop, outStack.Pop()));
                        op = null;
                    }
                }
            }
        }

        #endregion 関数解釈クラス
    }
}
