/*
 * Compiles a small expression language into a token tree and evaluates it against template
 * parameters. compile repeatedly cuts the script at the earliest operator from token_operators,
 * turns the text before it into constants, variables, property chains or function names, and links
 * the operators into a tree by precedence under an SWTRangeToken. Parentheses, array indexes and
 * function arguments are compiled recursively into their own range tokens. run then walks that
 * tree through runToken, which hands each node to the operator, parameter, function or range
 * evaluator and returns SWVariant values. compile must be called before run, because run evaluates
 * the startToken that compile stores.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using EvroLin.SweetMagic.core.contents;
using EvroLin.SweetMagic.data;
using EvroLin.SweetMagic.template;
using EvroLin.SweetMagic.exception;

namespace EvroLin.SweetMagic.core
{
    /// <summary>
    /// ËÅ£ÝÉê≈å¯Ç˘ÇƒÇ¢ÇÈSWTスクリプト式を実行するクラスです。
    /// </summary>
    public class SWTScriptEngine
    {
        private SweetMagicProjectInfo projectInfo = null;
        /// <summary>
        /// Supplies the global scope, property reads and array element reads used while evaluating.
        /// </summary>
        private SweetMagicContentEngine contentEngine = null;
        /// <summary>
        /// Variable scope set by the public compile. When it is null, names are looked up only in
        /// globalScope through getParam; otherwise they go through scopeElement.getParam, which
        /// also receives globalScope.
        /// </summary>
        private SWTTagElement scopeElement = null;
        /// <summary>
        /// Root of the tree built by the most recent public compile call; run evaluates it.
        /// </summary>
        private SWTRangeToken startToken = null;
        /// <summary>
        /// Static functions callable from scripts, filled once by init; isFunction and getFunction
        /// search it by name.
        /// </summary>
        private List<MethodInfo> methodList = null;
        /// <summary>
        /// Single shared constant tokens for null, true and false. Every occurrence of these
        /// keywords in any tree this engine compiles points at the same instance. nullToken.value
        /// also serves as the result for null variables and for functions that return null.
        /// </summary>
        private SWTParamToken nullToken = null;
        private SWTParamToken trueToken = null;
        private SWTParamToken falseToken = null;
        /// <summary>
        /// Named parameters visible to every script, initialised from the content engine's
        /// paramScope. getParam searches it linearly, and scopeElement.getParam receives it as an
        /// argument.
        /// </summary>
        public List<SWTParamElement> globalScope
        {
            get;
            set;
        }
        /// <summary>
        /// Result of the last run. It is reset to null before evaluation, so a run that throws
        /// leaves null here rather than the previous result.
        /// </summary>
        public SWVariant returnValue
        {
            get;
            set;
        }
        /// <summary>
        /// 使用できるトークンの一覧です。
        /// </summary>
        private static string[] token_operators = {"false",
                                                "true",
                                                "null",
                                                "==",
                                                "!=",
                                                ">=",
                                                "<=",
                                                "&&",
                                                "||",
                                                "++",
                                                "--",
                                                "+",
                                                "-",
                                                "*",
                                                "/",
                                                "<",
                                                ">",
                                                "%",
                                                "(",
                                                ")",
                                                "'",
                                                "\"",
                                                ".",
                                                "[",
                                                "]"
                                                   };

        /// <summary>
        /// Wires the engine to its content engine and builds the function table. No script is
        /// compiled yet, so startToken stays null until compile is called.
        /// </summary>
        public SWTScriptEngine(SweetMagicContentEngine contentEngine)
        {
            this.contentEngine = contentEngine;
            projectInfo = contentEngine.projectInfo;

            globalScope = contentEngine.paramScope;
            scopeElement = null;
            startToken = null;

            methodList = new List<MethodInfo>();
            init();
        }
        /// <summary>
        /// スクリプト解析を初期化します。
        /// </summary>
        private void init()
        {
            // Null is given type Object because it carries no runtime type of its own.
            SWVariant nullValue = new SWVariant(null, typeof(Object));
            nullToken = new SWTParamToken(nullValue);

            SWVariant trueValue = new SWVariant(true, typeof(bool));
            trueToken = new SWTParamToken(trueValue);

            SWVariant falseValue = new SWVariant(false, typeof(bool));
            falseToken = new SWTParamToken(falseValue);

            //関数用のメソッド一覧を作成しておきます。
            Type type = typeof(SWTContentFunction);
            // GetMethods without binding flags returns only public methods, so a name listed in
            // methodNameList must be a public static method of SWTContentFunction to become
            // callable.
            MethodInfo[] methodInfos = type.GetMethods();

            MethodInfo methodInfo;

            // The table follows the order of methodNameList. For each name the first static method
            // with that name is kept, so only one of several overloads is reachable, and a listed
            // name with no static match is dropped without error.
            foreach (String methodName in SWTContentFunction.methodNameList)
            {
                methodInfo = null;
                foreach (MethodInfo minfo in methodInfos)
                {
                    if (minfo.IsStatic && minfo.Name.Equals(methodName))
                    {
                        methodInfo = minfo;
                        break;
                    }
                }
                if (methodInfo != null)
                {
                    methodList.Add(methodInfo);
                }
            }
        }

        /// <summary>
        /// Public entry point: sets the lookup scope, starts a fresh root range token and parses
        /// the script into it. Each call replaces the previous tree, so run always evaluates the
        /// most recently compiled script.
        /// </summary>
        public void compile(String script, SWTTagElement scopeElement)
        {
            this.scopeElement = scopeElement;
            startToken = new SWTRangeToken();
            compile(script, startToken);
        }
        /// <summary>
        /// スクリプトを構文解析し、解析結果を引数rangeTokenに設定します。
        /// </summary>
        /// <param name="script"></param>
        /// <param name="rangeToken"></param>
        private void compile(String script, SWTRangeToken rangeToken)
        {
            String stToken;
            int iPos;
            SWTParamElement paramElement = null;
            SWTParamToken paramToken = null;
            // prevToken holds the last operand seen before any operator, so the next binary
            // operator can take it as its left side.
            SWTToken prevToken = null;
            SWTFunctionToken funcToken = null;
            String methodName = null;
            // propParamToken is the token left of a period. While it is set, the next name is
            // resolved as a property of that token's member rather than as a variable.
            SWTParamToken propParamToken = null;
            // previousOpToken is the most recently placed operator. Operands after it become its
            // right side, and the next operator is placed relative to it by precedence.
            SWTOperateToken previousOpToken = null;
            SWVariant numberValue = null;
            // numberString carries the integer part of a decimal literal plus the period across
            // loop iterations, because the tokenizer splits "1.5" at the period.
            String numberString = null;

            // A template logic instance is created for each compile call and is used here only to
            // look up property member information after a period.
            SweetMagicTemplateLogic templateLogic = new SweetMagicTemplateLogic();

            // Each pass consumes one segment: the text up to the earliest operator, then the
            // operator itself (or a whole quoted string or bracket group). The loop ends when
            // nothing remains.
            while (script != null && script.Length > 0)
            {
                //スクリプトを先頭から確認し、演算子で区切ります。
                numberValue = null;
                paramElement = null;
                paramToken = null;
                methodName = null;
                SWTTokenPos tokenPos = getTokenPos(script);
                //演算子が確認できないときは、スクリプト文を終了します。
                if (tokenPos == null)
                {
                    stToken = script.Trim();
                    script = null;
                }
                else
                {
                    // The operator itself stays in script here; each case of the switch below
                    // advances script past whatever it consumed.
                    stToken = script.Substring(0, tokenPos.tokenPos).Trim();
                }
                //演算子までのスクリプトを確認します。
                if (stToken.Length > 0)
                {
                    numberValue = null;
                    if (numberString != null)
                    {
                        // Rejoins a decimal literal: after "1.5" was cut at the period,
                        // numberString is "1." and this segment is "5", giving "1.5".
                        stToken = numberString + stToken;
                    }
                    try
                    {
                        // parseNumber throws for anything that is not numeric, such as a variable
                        // name. The exception is swallowed so that the text falls through to
                        // keyword, variable and function lookup.
                        numberValue = parseNumber(stToken);
                    }
                    catch
                    {
                        numberValue = null;
                    }
                    if (numberValue != null)
                    {
                        // A number followed by a period is the integer part of a decimal literal
                        // and is held back rather than turned into a token. If the number already
                        // contained a period, as in "1.5.2", the second period is rejected.
                        if (tokenPos != null && tokenPos.tokenType == SWTTokenType.period)
                        {
                            if (numberString != null)
                            {
                                throw new SweetMagicException("数値の指定が不正です。");
                            }
                            numberString = stToken + tokenPos.tokenName;
                        }
                        else
                        {
                            //数値が設定されているとき
                            paramToken = new SWTParamToken(numberValue);
                            numberString = null;
                        }
                    }
                    else if (propParamToken == null)
                    {
                        if ("null".Equals(stToken))
                        {
                            //文字列に「null」が指定されている場合
                            paramToken = nullToken;
                        }
                        else if ("true".Equals(stToken))
                        {
                            //文字列に「true」が指定されている場合
                            paramToken = trueToken;
                        }
                        else if ("false".Equals(stToken))
                        {
                            //文字列に「false」が指定されている場合
                            paramToken = falseToken;
                        }
                        else
                        {
                            // Variable lookup comes before function lookup, so a variable with the
                            // same name as a function hides the function.
                            if (scopeElement == null)
                            {
                                //変数名の指定の場合
                                paramElement = getParam(stToken);
                            }
                            else
                            {
                                //変数名の指定の場合
                                paramElement = scopeElement.getParam(stToken, globalScope);
                            }
                            if (paramElement == null)
                            {
                                //メソッド名の場合
                                if(isFunction(stToken))
                                {
                                    methodName = stToken;
                                }
                                else
                                {
                                    //なんかのエラーです。
                                    throw new SweetMagicException("Invalid Token: " + stToken);
                                }
                            }
                            else
                            {
                                paramToken = new SWTParamToken(paramElement);
                            }
                        }
                    }
                    else
                    {
                        //ドットで連続している場合、変数もしくは関数以外の場合、エラーとして処理します。
                        if ("null".Equals(stToken))
                        {
                            throw new SweetMagicException("nullの使い方が不正です。");
                        }
                        else if ("true".Equals(stToken))
                        {
                            throw new SweetMagicException("trueの使い方が不正です。");
                        }
                        else if ("false".Equals(stToken))
                        {
                            throw new SweetMagicException("falseの使い方が不正です。");
                        }
                        //指定されたプロパティが存在しているか
                        SweetMagicMemberInfo smInfo = templateLogic.getPropertyMemberInfo(propParamToken.paramElement.memberInfo, stToken);
                        if (smInfo == null)
                        {
                            throw new SweetMagicException("このプロパティは存在しません。 (" + stToken + ")");
                        }
                        // The new element reuses the owner's argument info together with the
                        // property's member info. It is chained through propertyToken instead of
                        // being linked into the operator tree. For "a.b.c" the tree holds only the
                        // token for a, and b and c are reached from it at run time.
                        SWTParamElement paramElm2 = new SWTParamElement(propParamToken.paramElement.argInfo, smInfo);
                        paramToken = new SWTParamToken(paramElm2);
                        propParamToken.propertyToken = paramToken;
                    }
                    //演算子が設定されていない場合、直前のparamTokenに参照を設定します。
                    if (propParamToken == null)
                    {
                        // An operand after an operator becomes that operator's right side. The
                        // first operand of a range becomes its root and prevToken, ready to be
                        // taken as the left side of the next operator.
                        if (previousOpToken != null)
                        {
                            previousOpToken.rightToken = paramToken;
                        }
                        else
                        {
                            prevToken = paramToken;
                            rangeToken.startToken = paramToken;
                        }
                    }
                }
                //演算子の処理を行います。
                if (tokenPos != null)
                {
                    // Any operator other than a period ends a property chain, so the name after it
                    // is looked up as a variable again.
                    if (tokenPos.tokenType != SWTTokenType.period)
                    {
                        propParamToken = null;
                    }
                    switch (tokenPos.tokenType)
                    {
                        case SWTTokenType.equal:
                        case SWTTokenType.notequal:
                        case SWTTokenType.greater:
                        case SWTTokenType.greaterequal:
                        case SWTTokenType.less:
                        case SWTTokenType.lessequal:
                        case SWTTokenType.and:
                        case SWTTokenType.or:
                        case SWTTokenType.plus:
                        case SWTTokenType.minus:
                        case SWTTokenType.multiply:
                        case SWTTokenType.div:
                        case SWTTokenType.mod:
                            //現在のトークンが演算子の場合
                            //ひとつ前のトークンを左辺として演算を行うように設定します。
                            {
                                // Operators carry their type both for evaluation and for
                                // getPriority when later operators are placed.
                                SWTOperateToken operateToken = new SWTOperateToken();
                                operateToken.tokenName = tokenPos.tokenName;
                                operateToken.tokenType = tokenPos.tokenType;
                                // The pending operand is detached from the range root here because
                                // the operator replaces it. If there is no earlier operator, the
                                // block after the precedence handling makes this operator the new
                                // root.
                                if (prevToken != null)
                                {
                                    operateToken.leftToken = prevToken;
                                    if (rangeToken.startToken == prevToken)
                                    {
                                        rangeToken.startToken = null;
                                    }
                                    prevToken = null;
                                }
                                else if (funcToken != null)
                                {
                                    operateToken.leftToken = funcToken;
                                    if (rangeToken.startToken == funcToken)
                                    {
                                        rangeToken.startToken = null;
                                    }
                                    funcToken = null;
                                }
                                //ツリーの置き換え
                                if (previousOpToken != null)
                                {
                                    // Two operators with no operand between them, as in "a + * b",
                                    // leave the previous right side empty and are rejected.
                                    if (previousOpToken.rightToken == null)
                                    {
                                        throw new SweetMagicException("文法エラー：オペレータの使い方が不正です。");
                                    }
                                    // The last operand is the right side of the previous operator. A
                                    // tighter operator takes that operand as its left side; otherwise
                                    // it climbs the right edge of the tree while the operators there
                                    // bind at least as tightly and takes that subtree as its left
                                    // side, so "a - b - c" is (a - b) - c and "a * b + c" is (a * b) + c.
                                    SWTOperateToken target = previousOpToken;
                                    // For "a + b * c": + has priority 4 and * has 5, so * takes b
                                    // as its left side and becomes the right side of +, giving a +
                                    // (b * c).
                                    if (getPriority(target.tokenType) < getPriority(operateToken.tokenType))
                                    {
                                        operateToken.leftToken = target.rightToken;
                                        target.rightToken = operateToken;
                                        operateToken.parentToken = target;
                                    }
                                    else
                                    {
                                        // The climb stops at the range root or below the first
                                        // ancestor that binds more loosely. For "a == b + c * d -
                                        // e", when - arrives the target starts at * (5 ≥ 4) and
                                        // climbs to + (4 ≥ 4). It stops there because the parent
                                        // == has priority 2, so - replaces + as the right side of
                                        // == and takes b + c * d as its left side.
                                        while (target != rangeToken.startToken && getPriority(target.parentToken.tokenType) >= getPriority(operateToken.tokenType))
                                        {
                                            target = target.parentToken;
                                        }
                                        // When the climb reaches the root, the new operator
                                        // becomes the root of the range.
                                        if (target == rangeToken.startToken)
                                        {
                                            rangeToken.startToken = operateToken;
                                        }
                                        else
                                        {
                                            target.parentToken.rightToken = operateToken;
                                        }
                                        // The new operator takes target's place under its old
                                        // parent, and target becomes its left child.
                                        operateToken.parentToken = target.parentToken;
                                        operateToken.leftToken = target;
                                        target.parentToken = operateToken;
                                    }
                                }

                                // Only the first operator of a range arrives here with an empty
                                // root, because the pending operand was detached above. Its parent
                                // is the range token itself, which is where the climb above stops.
                                if (rangeToken.startToken == null)
                                {
                                    rangeToken.startToken = operateToken;
                                    operateToken.parentToken = rangeToken;
                                }
                                previousOpToken = operateToken;

                                // A binary operator consumes only its own text; the right operand
                                // is read on the next pass.
                                script = script.Substring(tokenPos.tokenPos + tokenPos.tokenName.Length);
                            }
                            break;
                        case SWTTokenType.bracketsstart:
                            {
                                //現在のトークンが開き括弧の場合
                                iPos = getEndBracketPos(script, tokenPos.tokenPos + tokenPos.tokenName.Length, SWTTokenType.bracketsstart);
                                // getEndBracketPos starts just after the opening bracket and
                                // returns the index of the matching closing bracket, skipping
                                // nested brackets and quoted text. A result of -1 means no match
                                // was found.
                                if (iPos == -1)
                                {
                                    throw new SweetMagicException("文法エラー：括弧の数が合いません。");
                                }
                                if (methodName != null)
                                {
                                    //括弧の前にメソッド名が存在する場合 XXX(
                                    //関数として取り扱う
                                    String stFunc = script.Substring(tokenPos.tokenPos + tokenPos.tokenName.Length, iPos - tokenPos.tokenPos - tokenPos.tokenName.Length);
                                    // The text between the brackets is split into arguments by
                                    // analyzeFunc. The call token then takes an operand position,
                                    // either as the right side of a pending operator or as the
                                    // range root.
                                    funcToken = analyzeFunc(methodName, stFunc);
                                    if (previousOpToken != null)
                                    {
                                        previousOpToken.rightToken = funcToken;
                                    }
                                    else
                                    {
                                        //ここは有り得ない
                                        if (rangeToken.startToken != null)
                                        {
                                            // A call with no pending operator must be the first
                                            // element of its range.
                                            throw new SweetMagicException("文法エラー：関数の指定方法に誤りがあります。");
                                        }
                                        rangeToken.startToken = funcToken;
                                    }
                                }
                                else
                                {
                                    //演算子などへの再帰呼出
                                    SWTRangeToken funcRangeToken = new SWTRangeToken();
                                    // Without a preceding function name, the brackets group a
                                    // subexpression. It is compiled into its own range token and
                                    // evaluated as one operand, so in "(a + b) * c" the sum
                                    // becomes the left side of *.
                                    String funcScript = script.Substring(tokenPos.tokenPos + tokenPos.tokenName.Length, iPos - tokenPos.tokenPos - tokenPos.tokenName.Length);
                                    if (previousOpToken != null)
                                    {
                                        previousOpToken.rightToken = funcRangeToken;
                                    }
                                    else
                                    {
                                        prevToken = funcRangeToken;
                                        rangeToken.startToken = funcRangeToken;
                                    }
                                    compile(funcScript, funcRangeToken);
                                }
                                // Parsing resumes after the closing bracket; iPos indexes the
                                // current remaining script, not the full original text.
                                script = script.Substring(iPos + 1);
                            }
                            break;
                        case SWTTokenType.singlequot:
                        case SWTTokenType.doublequot:
                            {
                                int quotType = 0;
                                String qName = "";
                                if (tokenPos.tokenType == SWTTokenType.singlequot)
                                {
                                    quotType = 1;
                                    qName = "シングルクォート";
                                }
                                else
                                {
                                    quotType = 2;
                                    qName = "ダブルクォート";
                                }
                                // The closing quote is the next quote of the same kind that is not
                                // directly preceded by a backslash, so a quote of the other kind
                                // may appear inside the string.
                                iPos = getQuotPos(script, tokenPos.tokenPos + tokenPos.tokenName.Length, quotType);
                                if (iPos == -1)
                                {
                                    throw new SweetMagicException(qName + "の数が合いません。");
                                }
                                String stValue = script.Substring(tokenPos.tokenPos + tokenPos.tokenName.Length, iPos - tokenPos.tokenPos - tokenPos.tokenName.Length);
                                // Escape sequences are decoded only after the closing quote has
                                // been found; for example, the literal 'it\'s' yields it's.
                                stValue = decodeEscapeString(stValue);
                                // String literals become constant tokens whose value is fixed at
                                // compile time.
                                SWVariant value = new SWVariant(stValue, stValue.GetType());
                                paramToken = new SWTParamToken(value);
                                if (previousOpToken != null)
                                {
                                    previousOpToken.rightToken = paramToken;
                                }
                                else
                                {
                                    prevToken = paramToken;
                                    rangeToken.startToken = paramToken;
                                }
                                script = script.Substring(iPos + 1);
                            }
                            break;
                        case SWTTokenType.period:
                            {
                                // When numberString is set, the period belongs to a decimal
                                // literal and is simply skipped; otherwise it starts a property
                                // access.
                                if (numberString == null)
                                {
                                    if (paramToken == null)
                                    {
                                        throw new SweetMagicException("文法エラー：" + tokenPos.tokenName);
                                    }
                                    // Only variables with member information allow property
                                    // access; constants and variables without it are rejected
                                    // here.
                                    if (paramToken.paramElement == null || paramToken.paramElement.memberInfo == null)
                                    {
                                        throw new SweetMagicException("この変数のプロパティは参照できません。 (" + stToken + ")");
                                    }
                                    //直前のトークンを保持
                                    propParamToken = paramToken;
                                }
                                script = script.Substring(tokenPos.tokenPos + tokenPos.tokenName.Length);

                            }
                            break;
                        case SWTTokenType.middlebracketstart:
                            //配列参照の場合
                            {
                                // An index needs an operand just before the bracket. The index
                                // text is compiled into its own range and attached to that token,
                                // which for "a.b[1]" is the token for b, the last link of the
                                // chain.
                                if (paramToken == null)
                                {
                                    throw new SweetMagicException("文法エラー：" + tokenPos.tokenName);
                                }
                                iPos = getEndBracketPos(script, tokenPos.tokenPos + tokenPos.tokenName.Length, SWTTokenType.middlebracketstart);
                                if (iPos == -1)
                                {
                                    throw new SweetMagicException("文法エラー：括弧の数が合いません。");
                                }
                                String arrayScript = script.Substring(tokenPos.tokenPos + tokenPos.tokenName.Length, iPos - tokenPos.tokenPos - tokenPos.tokenName.Length);

                                SWTRangeToken aToken = new SWTRangeToken();
                                compile(arrayScript, aToken);
                                paramToken.arrayElementToken = aToken;

                                script = script.Substring(iPos + 1);
                            }
                            break;
                        // Keywords are themselves entries of token_operators, so the tokenizer
                        // stops on them and they arrive here; they use the shared constant tokens.
                        case SWTTokenType.swtrue:
                            //文字列「true」
                            if (previousOpToken != null)
                            {
                                previousOpToken.rightToken = trueToken;
                            }
                            else
                            {
                                prevToken = trueToken;
                                rangeToken.startToken = trueToken;
                            }
                            script = script.Substring(tokenPos.tokenPos + tokenPos.tokenName.Length);
                            break;
                        case SWTTokenType.swfalse:
                            //文字列「false」
                            if (previousOpToken != null)
                            {
                                previousOpToken.rightToken = falseToken;
                            }
                            else
                            {
                                prevToken = falseToken;
                                rangeToken.startToken = falseToken;
                            }
                            script = script.Substring(tokenPos.tokenPos + tokenPos.tokenName.Length);
                            break;
                        case SWTTokenType.swnull:
                            //文字列「null」
                            if (previousOpToken != null)
                            {
                                previousOpToken.rightToken = nullToken;
                            }
                            else
                            {
                                prevToken = nullToken;
                                rangeToken.startToken = nullToken;
                            }
                            script = script.Substring(tokenPos.tokenPos + tokenPos.tokenName.Length);
                            break;
                        // The remaining operator types, such as ++, -- and closing brackets met
                        // outside a group, have no case here and fail compilation.
                        default:
                            //なんかのエラー
                            throw new SweetMagicException("文法エラー：" + tokenPos.tokenName);
                    }
                }
                else
                {
                    script = null;
                }
            }

        }
        /// <summary>
        /// スクリプトを実行します。
        /// </summary>
        public void run()
        {
            // Evaluates the tree built by the last compile, so compile must have been called
            // first.
            returnValue = null;
            returnValue = runRangeToken(startToken);
        }
        /// <summary>
        /// rangeTokesnの処理を行います。
        /// </summary>
        /// <param name="rangeToken"></param>
        private SWVariant runRangeToken(SWTRangeToken rangeToken)
        {
            // A range token only wraps its root, so evaluating it means evaluating that root. An
            // empty range, such as one from "()", has a null root and yields null through
            // runToken.
            SWVariant resultValue = runToken(rangeToken.startToken);
            return resultValue;
        }
        /// <summary>
        /// 演算子を処理します。
        /// </summary>
        /// <param name="operateToken"></param>
        /// <returns></returns>
        private SWVariant runOperateToken(SWTOperateToken operateToken)
        {
            SWVariant resultValue = null;

            bool resultBool;

            // Both operands are always evaluated before the operator is applied, so && and ||
            // evaluate their right side, including any function calls in it, even when the left
            // side already decides the result.
            SWVariant leftValue = runToken(operateToken.leftToken);
            SWVariant rightValue = runToken(operateToken.rightToken);

            //それぞれの処理内容を取得し、計算を行います。
            switch (operateToken.tokenType)
            {
                // Comparisons and arithmetic use SWVariant's operator overloads. Comparison
                // results are wrapped in a new bool variant, while arithmetic returns whatever
                // variant the operator produces.
                case SWTTokenType.equal:
                    resultBool = (leftValue == rightValue);
                    resultValue = new SWVariant(resultBool, resultBool.GetType());
                    break;
                case SWTTokenType.notequal:
                    resultBool = (leftValue != rightValue);
                    resultValue = new SWVariant(resultBool, resultBool.GetType());
                    break;
                case SWTTokenType.greater:
                    resultBool = (leftValue > rightValue);
                    resultValue = new SWVariant(resultBool, resultBool.GetType());
                    break;
                case SWTTokenType.greaterequal:
                    resultBool = (leftValue >= rightValue);
                    resultValue = new SWVariant(resultBool, resultBool.GetType());
                    break;
                case SWTTokenType.less:
                    resultBool = (leftValue < rightValue);
                    resultValue = new SWVariant(resultBool, resultBool.GetType());
                    break;
                case SWTTokenType.lessequal:
                    resultBool = (leftValue <= rightValue);
                    resultValue = new SWVariant(resultBool, resultBool.GetType());
                    break;
                case SWTTokenType.plus:
                    resultValue = leftValue + rightValue;
                    break;
                case SWTTokenType.minus:
                    resultValue = leftValue - rightValue;
                    break;
                case SWTTokenType.multiply:
                    resultValue = leftValue * rightValue;
                    break;
                case SWTTokenType.div:
                    resultValue = leftValue / rightValue;
                    break;
                case SWTTokenType.mod:
                    resultValue = leftValue % rightValue;
                    break;
                case SWTTokenType.and:
                    // SWVariant.and and SWVariant.or decide how their operands are combined; only
                    // the bool they return is used here.
                    resultBool = SWVariant.and(leftValue, rightValue);
                    resultValue = new SWVariant(resultBool, resultBool.GetType());
                    break;
                case SWTTokenType.or:
                    resultBool = SWVariant.or(leftValue, rightValue);
                    resultValue = new SWVariant(resultBool, resultBool.GetType());
                    break;
            }
            // Any operator type without a case above returns null.
            return resultValue;
        }
        /// <summary>
        /// パラメータの処理
        /// </summary>
        /// <param name="paramToken"></param>
        /// <returns></returns>
        private SWVariant runParamToken(SWTParamToken paramToken)
        {
            SWVariant rsVariant = null;
            Object paramValue = null;
            // Tokens built from variables carry a parameter element whose value is read at run
            // time. Constants go to the final branch instead.
            if (paramToken.paramElement != null)
            {
                if (paramToken.paramElement.memberInfo != null)
                {
                    //テンプレート型の引数に対する処理
                    paramValue = paramToken.paramElement.paramValue;
                    // An array index and a property chain are not found on the same token.
                    if (paramToken.arrayElementToken != null)
                    {
                        // A null array cannot be indexed, while a null value without an index
                        // yields the shared null variant.
                        if (paramValue == null)
                        {
                            throw new SweetMagicException("実行時エラー：nullの配列要素を取得できません。");
                        }
                        rsVariant = new SWVariant(paramValue, paramValue.GetType());
                        rsVariant = getArrayElementValue(paramToken, rsVariant);
                    }
                    else if (paramToken.propertyToken != null)
                    {
                        rsVariant = getPropertyValue(paramToken.propertyToken, paramValue);
                    }
                    else
                    {
                        if (paramValue == null)
                        {
                            rsVariant = nullToken.value;
                        }
                        else
                        {
                            rsVariant = new SWVariant(paramValue, paramValue.GetType());
                        }
                    }
                }
                else
                {
                    // Elements without member information support only indexing here; compile
                    // already refuses a period after them.
                    paramValue = paramToken.paramElement.paramValue;
                    if (paramToken.arrayElementToken != null)
                    {
                        if (paramValue == null)
                        {
                            throw new SweetMagicException("実行時エラー：nullの配列要素を取得できません。");
                        }
                        rsVariant = new SWVariant(paramValue, paramValue.GetType());
                        rsVariant = getArrayElementValue(paramToken, rsVariant);
                    }
                    else
                    {
                        if (paramValue == null)
                        {
                            rsVariant = nullToken.value;
                        }
                        else
                        {
                            rsVariant = new SWVariant(paramValue, paramValue.GetType());
                        }
                    }
                }
            }
            else
            {
                // Constants such as numbers, strings and keywords hold their value in the token
                // itself.
                rsVariant = paramToken.value;
            }

            return rsVariant;
        }
        /// <summary>
        /// プロパティの値を取得します。
        /// </summary>
        /// <param name="paramToken"></param>
        /// <param name="parentObj"></param>
        /// <returns></returns>
        private SWVariant getPropertyValue(SWTParamToken paramToken, Object parentObj)
        {
            SWVariant returnValue = null;
            // Reads this link's property from parentObj through the content engine. It then either
            // recurses with the result as the next owner or, at the last link, wraps the result.
            Object objProp = contentEngine.getPropertyValue(paramToken.paramElement.memberInfo, parentObj);
            if (paramToken.propertyToken != null)
            {
                // A null value in the middle of a chain cannot be followed. At the last link null
                // is allowed and is typed as Object.
                if (objProp == null)
                {
                    throw new SweetMagicException("Null Pointer Exception");
                }
                returnValue = getPropertyValue(paramToken.propertyToken, objProp);
            }
            else
            {
                if (objProp == null)
                {
                    returnValue = new SWVariant(objProp, typeof(Object));
                }
                else
                {
                    returnValue = new SWVariant(objProp, objProp.GetType());
                }
                // An index after the last property, as in "a.b[1]", reads that element.
                if (paramToken.arrayElementToken != null)
                {
                    if (objProp == null)
                    {
                        throw new SweetMagicException("実行時エラー：nullの配列要素を取得できません。");
                    }
                    returnValue = getArrayElementValue(paramToken, returnValue);
                }
            }
            return returnValue;
        }
        /// <summary>
        /// 配列参照の場合の値を取得します。
        /// </summary>
        /// <param name="paramToken"></param>
        /// <returns></returns>
        private SWVariant getArrayElementValue(SWTParamToken paramToken, SWVariant arrayObj)
        {
            SWTRangeToken token = paramToken.arrayElementToken;
            // The index is a compiled expression evaluated each time the element is read, for
            // example a[i + 1].
            SWVariant elementIndexValue = runRangeToken(token);

            // The index must evaluate to an integer of zero or more. Reading the element itself,
            // including any upper-bound handling, is left to contentEngine.getArrayElementValue.
            if (!elementIndexValue.isInt())
            {
                throw new SweetMagicException("実行時エラー：配列の要素の指定が不正です。");
            }
            int Index = elementIndexValue.ToInt();
            if (Index < 0)
            {
                throw new SweetMagicException("実行時エラー：配列の要素指定に負の値を指定することはできません。");
            }
            SWVariant rsValue = contentEngine.getArrayElementValue(arrayObj, Index);

            return rsValue;
        }
        /// <summary>
        /// 関数のトークンの処理を行います。
        /// </summary>
        /// <param name="funcToken"></param>
        /// <returns></returns>
        private SWVariant runFunctionToken(SWTFunctionToken funcToken)
        {
            SWVariant rsVariant = null;
            // The name is looked up in methodList; compile had already checked it through
            // isFunction before building the call token.
            MethodInfo method = getFunction(funcToken.tokenName);
            ParameterInfo[] parameterInfos = method.GetParameters();
            if (parameterInfos == null)
            {
                if (funcToken.argsList != null && funcToken.argsList.Count > 0)
                {
                    throw new SweetMagicException("文法エラー：" + funcToken.tokenName + "関数の引数の数が異なります。");
                }
                //引数のないメソッド名
                Object objReturns = method.Invoke(null, null);
                if (objReturns != null)
                {
                    rsVariant = new SWVariant(objReturns, objReturns.GetType());
                }
                else
                {
                    rsVariant = nullToken.value;
                }

            }
            else
            {
                // The number of arguments written in the script must equal the method's parameter
                // count. A two-parameter function called as f(1) compiles but fails here at run
                // time.
                if (funcToken.argsList != null && funcToken.argsList.Count != parameterInfos.Length)
                {
                    throw new SweetMagicException("文法エラー：" + funcToken.tokenName + "関数の引数の数が異なります。");
                }
                Object[] objParamsArgs = new Object[funcToken.argsList.Count];
                int idx = 0;
                SWVariant argsValue;
                foreach (SWTToken argToken in funcToken.argsList)
                {
                    // Each argument is evaluated in order, and its raw value, not the SWVariant
                    // wrapper, is passed to the static method through reflection.
                    argsValue = runToken(argToken);
                    objParamsArgs[idx] = argsValue.value;
                    idx++;
                }
                // Static methods are invoked with a null target. A null result becomes the shared
                // null variant; any other result is wrapped with its runtime type.
                Object objReturns = method.Invoke(null, objParamsArgs);
                if (objReturns != null)
                {
                    rsVariant = new SWVariant(objReturns, objReturns.GetType());
                }
                else
                {
                    rsVariant = nullToken.value;
                }
            }
            return rsVariant;
        }

        /// <summary>
        /// トークンを実行します。
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private SWVariant runToken(SWTToken token)
        {
            SWVariant operateValue = null;
            // SWTRangeToken derives from SWTOperateToken, so it is tested first.
            if (token is SWTRangeToken)
            {
                //再帰実行
                SWTRangeToken rangeToken = token as SWTRangeToken;
                operateValue = runRangeToken(rangeToken);
            }
            else if (token is SWTOperateToken)
            {
                //演算子の処理
                SWTOperateToken operateToken = token as SWTOperateToken;
                operateValue = runOperateToken(operateToken);
            }
            else if (token is SWTParamToken)
            {
                //引数の処理
                SWTParamToken paramToken = token as SWTParamToken;
                operateValue = runParamToken(paramToken);
            }
            else if (token is SWTFunctionToken)
            {
                //関数の処理
                SWTFunctionToken funcToken = token as SWTFunctionToken;
                operateValue = runFunctionToken(funcToken);
            }
            // A null token, or a token of any other type, yields null.
            return operateValue;
        }
        /// <summary>
        /// メソッド名と引文字列から、関数解析を行います。
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="script"></param>
        /// <returns></returns>
        private SWTFunctionToken analyzeFunc(String methodName, String script)
        {
            // Builds a call token by splitting the argument text at top-level commas and compiling
            // each piece separately.
            SWTFunctionToken funcToken = new SWTFunctionToken();
            funcToken.tokenName = methodName;

            int pos = 0;
            // For "x, max(1, 2)", getCommaPos returns the comma after x but skips the one inside
            // max(...), giving the arguments x and max(1, 2). An empty argument text, as in f(),
            // gives no arguments.
            while (pos < script.Length)
            {
                String narg;
                int commaPos = getCommaPos(script, pos);
                if (commaPos == -1)
                {
                    narg = script.Substring(pos);
                    pos = script.Length;
                }
                else
                {
                    narg = script.Substring(pos, commaPos - pos);
                    pos = commaPos + 1;
                }
                SWTRangeToken argToken = new SWTRangeToken();
                compile(narg, argToken);
                // Only the root of each argument's range is stored, so each argument is evaluated
                // like any other token.
                funcToken.argsList.Add(argToken.startToken);
            }
            return funcToken;
        }
        /// <summary>
        /// 演算子の位置を取得する
        /// </summary>
        /// <param name="script"></param>
        /// <returns></returns>
        private SWTTokenPos getTokenPos(String script)
        {
            // Finds the operator that starts earliest in script by trying every entry of
            // token_operators. On a tie at the same position the earlier entry wins, because only
            // a strictly smaller index replaces the choice. This is why ">=" is chosen over ">"
            // and "++" over "+".
            SWTTokenPos tokenPos = new SWTTokenPos();
            tokenPos.tokenPos = -1;

            for (int i = 0; i < token_operators.Length; i++)
            {
                int iPos = script.IndexOf(token_operators[i]);
                if (iPos != -1)
                {
                    if (tokenPos.tokenPos == -1)
                    {
                        tokenPos.tokenPos = iPos;
                        tokenPos.tokenName = token_operators[i];
                    }
                    else if (iPos < tokenPos.tokenPos)
                    {
                        tokenPos.tokenPos = iPos;
                        tokenPos.tokenName = token_operators[i];
                    }
                }
            }
            // Null tells compile that no operator remains and the rest of the script is the last
            // segment.
            if (tokenPos.tokenPos == -1)
            {
                return null;
            }
            tokenPos.tokenType = getTokenType(tokenPos.tokenName);
            return tokenPos;
        }
        /// <summary>
        /// トークンのパターンを取得します。
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private SWTTokenType getTokenType(String token)
        {
            // Maps an operator string to its type by its index in token_operators, so the switch
            // cases must follow the array's order. Reordering or inserting entries requires
            // updating both together, and a string not in the array gives none.
            int idx = -1;
            SWTTokenType tType = SWTTokenType.none;
            for (int i = 0; i < token_operators.Length; i++)
            {
                if (token.Equals(token_operators[i]))
                {
                    idx = i;
                    break;
                }
            }
            switch (idx)
            {
                case 0:
                    tType = SWTTokenType.swfalse;
                    break;
                case 1:
                    tType = SWTTokenType.swtrue;
                    break;
                case 2:
                    tType = SWTTokenType.swnull;
                    break;
                case 3:
                    tType = SWTTokenType.equal;
                    break;
                case 4:
                    tType = SWTTokenType.notequal;
                    break;
                case 5:
                    tType = SWTTokenType.greaterequal;
                    break;
                case 6:
                    tType = SWTTokenType.lessequal;
                    break;
                case 7:
                    tType = SWTTokenType.and;
                    break;
                case 8:
                    tType = SWTTokenType.or;
                    break;
                case 9:
                    tType = SWTTokenType.increment;
                    break;
                case 10:
                    tType = SWTTokenType.decrement;
                    break;
                case 11:
                    tType = SWTTokenType.plus;
                    break;
                case 12:
                    tType = SWTTokenType.minus;
                    break;
                case 13:
                    tType = SWTTokenType.multiply;
                    break;
                case 14:
                    tType = SWTTokenType.div;
                    break;
                case 15:
                    tType = SWTTokenType.less;
                    break;
                case 16:
                    tType = SWTTokenType.greater;
                    break;
                case 17:
                    tType = SWTTokenType.mod;
                    break;
                case 18:
                    tType = SWTTokenType.bracketsstart;
                    break;
                case 19:
                    tType = SWTTokenType.bracketsend;
                    break;
                case 20:
                    tType = SWTTokenType.singlequot;
                    break;
                case 21:
                    tType = SWTTokenType.doublequot;
                    break;
                case 22:
                    tType = SWTTokenType.period;
                    break;
                case 23:
                    tType = SWTTokenType.middlebracketstart;
                    break;
                case 24:
                    tType = SWTTokenType.middlebracketend;
                    break;
            }
            return tType;
        }
        /// <summary>
        /// 演算子の優先順位を取得します。値が大きいほど先に計算されます。
        /// </summary>
        /// <param name="tokenType"></param>
        /// <returns></returns>
        private int getPriority(SWTTokenType tokenType)
        {
            // Higher numbers bind tighter: * / % rank above + -, which rank above the comparisons,
            // then == and !=, then &&. || and all non-operator types fall to 0, the loosest.
            switch (tokenType)
            {
                case SWTTokenType.multiply:
                case SWTTokenType.div:
                case SWTTokenType.mod:
                    return 5;
                case SWTTokenType.plus:
                case SWTTokenType.minus:
                    return 4;
                case SWTTokenType.greater:
                case SWTTokenType.greaterequal:
                case SWTTokenType.less:
                case SWTTokenType.lessequal:
                    return 3;
                case SWTTokenType.equal:
                case SWTTokenType.notequal:
                    return 2;
                case SWTTokenType.and:
                    return 1;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 変数名から変数を取得します。
        /// </summary>
        /// <param name="paramName"></param>
        /// <returns></returns>
        public SWTParamElement getParam(String paramName)
        {
            // Linear search of globalScope. The first element with the name wins, and null means
            // the name is unknown.
            SWTParamElement element = null;

            foreach (SWTParamElement elm in globalScope)
            {
                if (elm.paramName.Equals(paramName))
                {
                    element = elm;
                    break;
                }
            }
            return element;
        }

        /// <summary>
        /// True when the name matches an entry of methodList, meaning it can be called as a script
        /// function.
        /// </summary>
        public bool isFunction(String stName)
        {
            bool rsBool = false;
            foreach (MethodInfo method in methodList)
            {
                if (method.Name.Equals(stName))
                {
                    rsBool = true;
                    break;
                }
            }
            return rsBool;
        }
        /// <summary>
        /// 括弧の終わりの括弧を取得します。
        /// </summary>
        /// <param name="script"></param>
        /// <param name="startPos"></param>
        /// <param name="tokenType"></param>
        /// <returns></returns>
        public int getEndBracketPos(String script, int startPos, SWTTokenType tokenType)
        {
            // Returns the index of the bracket that closes the one just before startPos, or -1
            // when the script ends first or a quote inside is left open. brackets counts the open
            // depth, starting at 1 for the bracket already consumed; quotPos is the scan position.
            int iPos = -1;
            int brackets = 1;
            int quotPos = startPos;

            // Only parentheses and square brackets are handled; any other type keeps the
            // parenthesis defaults.
            char bracketStart = '(';
            char bracketEnd = ')';
            switch (tokenType)
            {
                case SWTTokenType.bracketsstart:
                    bracketStart = '(';
                    bracketEnd = ')';
                    break;
                case SWTTokenType.middlebracketstart:
                    bracketStart = '[';
                    bracketEnd = ']';
                    break;
            }

            // Each pass finds the nearest opening bracket, closing bracket and quote from quotPos
            // and acts on whichever comes first. For "(1+(2))*3" with startPos 1, the ( at 3
            // raises the depth to 2, the ) at 5 lowers it to 1, and the ) at 6 lowers it to 0, so
            // 6 is returned.
            while (brackets > 0 && quotPos < script.Length)
            {
                int iNextBracketStart = script.IndexOf(bracketStart, quotPos);
                int iNextBracketEnd = script.IndexOf(bracketEnd, quotPos);
                int iSingleQuot = getQuotPos(script, quotPos, 1);
                int iDoubleQuot = getQuotPos(script, quotPos, 2);
                int iQuot = -1;
                int quotType = 0;
                // When neither quote kind is found, iDoubleQuot is -1, so iQuot stays -1 and the
                // no-quote branch further down is taken.
                if (iSingleQuot == -1)
                {
                    quotType = 2;
                    iQuot = iDoubleQuot;
                }
                else if (iDoubleQuot == -1)
                {
                    quotType = 1;
                    iQuot = iSingleQuot;
                }
                else if (iSingleQuot < iDoubleQuot)
                {
                    quotType = 1;
                    iQuot = iSingleQuot;
                }
                else
                {
                    quotType = 2;
                    iQuot = iDoubleQuot;
                }

                // A quote before the next bracket starts a string, and the scan jumps past its
                // closing quote so that brackets inside strings, as in f(')'), are not counted.
                if (iQuot != -1)
                {
                    if (iNextBracketStart != -1)
                    {
                        if (iNextBracketEnd != -1)
                        {
                            if (iNextBracketStart < iNextBracketEnd)
                            {
                                if (iQuot < iNextBracketStart)
                                {
                                    // getQuotPos searches from just after the opening quote for
                                    // its closing partner; if none exists the scan stops and -1 is
                                    // returned.
                                    quotPos = getQuotPos(script, iQuot + 1, quotType);
                                    if (quotPos == -1)
                                    {
                                        break;
                                    }
                                    quotPos++;
                                }
                                else
                                {
                                    brackets++;
                                    quotPos = iNextBracketStart + 1;
                                }
                            }
                            else
                            {
                                if (iQuot < iNextBracketEnd)
                                {
                                    quotPos = getQuotPos(script, iQuot + 1, quotType);
                                    if (quotPos == -1)
                                    {
                                        break;
                                    }
                                    quotPos++;
                                }
                                else
                                {
                                    brackets--;
                                    quotPos = iNextBracketEnd + 1;

                                    if (brackets == 0)
                                    {
                                        iPos = iNextBracketEnd;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (iQuot != -1 && iQuot < iNextBracketStart)
                            {
                                quotPos = getQuotPos(script, iQuot + 1, quotType);
                                if (quotPos == -1)
                                {
                                    break;
                                }
                                quotPos++;
                            }
                            else
                            {
                                brackets++;
                                quotPos = iNextBracketStart + 1;
                            }
                        }
                    }
                    else
                    {
                        if (iNextBracketEnd != -1)
                        {
                            if (iQuot != -1 && iQuot < iNextBracketEnd)
                            {
                                quotPos = getQuotPos(script, iQuot + 1, quotType);
                                if (quotPos == -1)
                                {
                                    break;
                                }
                                quotPos++;
                            }
                            else
                            {
                                brackets--;
                                quotPos = iNextBracketEnd + 1;
                                if (brackets == 0)
                                {
                                    iPos = iNextBracketEnd;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A quote remains but no brackets at all remain, so the group cannot
                            // be closed.
                            throw new SweetMagicException("文法エラー：括弧の数が不正です。");
                        }
                    }
                }
                else
                {
                    if (iNextBracketStart != -1)
                    {
                        if (iNextBracketEnd != -1)
                        {
                            if (iNextBracketStart < iNextBracketEnd)
                            {
                                brackets++;
                                quotPos = iNextBracketStart + 1;
                            }
                            else
                            {
                                brackets--;
                                quotPos = iNextBracketEnd + 1;
                                if (brackets == 0)
                                {
                                    iPos = iNextBracketEnd;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            brackets++;
                            quotPos = iNextBracketStart + 1;
                        }
                    }
                    else
                    {
                        if (iNextBracketEnd != -1)
                        {
                            brackets--;
                            quotPos = iNextBracketEnd + 1;
                            if (brackets == 0)
                            {
                                iPos = iNextBracketEnd;
                                break;
                            }
                        }
                        else
                        {
                            // Neither a bracket nor a quote remains while the depth is still above
                            // zero.
                            throw new SweetMagicException("文法エラー：括弧の数が不正です。");
                        }
                    }
                }
            }
            return iPos;
        }
        /// <summary>
        /// クォートの終わりのクォートを取得します。
        /// </summary>
        /// <param name="script"></param>
        /// <param name="startPos"></param>
        /// <returns></returns>
        public int getQuotPos(String script, int startPos, int quoutType)
        {
            // Finds the next quote of the given kind (1 for single, otherwise double) at or after
            // startPos that is not directly preceded by a backslash, and returns -1 when there is
            // none.
            int pos = -1;
            int qPos = startPos;
            char qChar;
            if (quoutType == 1)
            {
                qChar = '\'';
            }
            else
            {
                qChar = '"';
            }

            while (pos == -1 && qPos < script.Length)
            {
                int iNextPos = script.IndexOf(qChar, qPos);
                if (iNextPos == -1)
                {
                    return -1;
                }
                // An escaped quote, a backslash followed by the quote, belongs to the string, so
                // the search resumes after it.
                if (isEscape(script, iNextPos))
                {
                    qPos = iNextPos + 1;
                    continue;
                }
                pos = iNextPos;
            }
            return pos;
        }
        /// <summary>
        /// カンマの位置を取得します。
        /// </summary>
        /// <param name="script"></param>
        /// <param name="startPos"></param>
        /// <returns></returns>
        private int getCommaPos(String script, int startPos)
        {
            // Returns the index of the first comma at or after startPos that lies outside quotes
            // and outside ( ) and [ ] groups, or -1 when there is none.
            int pos = -1;
            int commaPos = startPos;
            while (commaPos < script.Length)
            {
                int iNextPos = script.IndexOf(',', commaPos);
                if (iNextPos == -1)
                {
                    break;
                }
                int qPos = -1;
                int qType = 0;

                // The nearest quote of either kind is found. If it opens before the comma, the
                // whole string is skipped, so a comma inside 'a,b' does not split the arguments.
                int iqPos = getQuotPos(script, commaPos, 1);
                if (iqPos != -1)
                {
                    qPos = iqPos;
                    qType = 1;
                }
                int i1qPos = getQuotPos(script, commaPos, 2);
                if (i1qPos != -1 && (iqPos == -1 || i1qPos < iqPos))
                {
                    qPos = i1qPos;
                    qType = 2;
                }
                if (qPos != -1 && qPos < iNextPos)
                {
                    int q2Pos = getQuotPos(script, qPos + 1, qType);
                    if (q2Pos == -1)
                    {
                        throw new SweetMagicException("シングルクォートもしくはダブルクォートの指定に誤りがあります。");
                    }
                    // Scanning resumes after the closing quote; an unclosed quote is an error
                    // here.
                    commaPos = q2Pos + 1;
                }
                else
                {
                    int iBeStartPos = -1;
                    SWTTokenType beType = SWTTokenType.none;

                    // Otherwise the nearest opening ( or [ is found, and if it comes before the
                    // comma the scan jumps past its matching bracket.
                    int iNextParen = script.IndexOf('(', commaPos);
                    if (iNextParen != -1)
                    {
                        iBeStartPos = iNextParen;
                        beType = SWTTokenType.bracketsstart;
                    }
                    int iNextSquare = script.IndexOf('[', commaPos);
                    if (iNextSquare != -1 && (iBeStartPos == -1 || iNextSquare < iBeStartPos))
                    {
                        iBeStartPos = iNextSquare;
                        beType = SWTTokenType.middlebracketstart;
                    }
                    if (iBeStartPos != -1 && iBeStartPos < iNextPos)
                    {
                        // getEndBracketPos receives the position just after the opening bracket,
                        // the same way compile calls it.
                        int iEndPos = getEndBracketPos(script, iBeStartPos + 1, beType);
                        if (iEndPos == -1)
                        {
                            throw new SweetMagicException("括弧の指定に誤りがあります。");
                        }
                        commaPos = iEndPos + 1;
                    }
                    else
                    {
                        pos = iNextPos;
                        break;
                    }
                }
            }
            return pos;
        }
        /// <summary>
        /// 指定位置がエスケープ処理されているか確認し、結果を返します。
        /// </summary>
        /// <param name="script"></param>
        /// <param name="currentPos"></param>
        /// <returns></returns>
        private bool isEscape(String script, int currentPos)
        {
            // Checks only the single character before currentPos; position 0 has nothing before
            // it.
            if (currentPos == 0)
            {
                return false;
            }
            if (script[currentPos - 1] == '\\')
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 数値の解析を行います。
        /// </summary>
        /// <param name="stValue"></param>
        /// <returns></returns>
        private SWVariant parseNumber(String stValue)
        {
            SWVariant rsValue = null;

            // Text containing a period is a decimal literal rebuilt by compile from numberString.
            int pos = stValue.IndexOf(".");
            if (pos != -1)
            {
                // Text containing a period is tried as decimal first to keep its exact digits, and
                // then as double. Both Parse calls read the period as the decimal point, whatever
                // the culture.
                try
                {
                    decimal dblNumber = Decimal.Parse(stValue, System.Globalization.CultureInfo.InvariantCulture);
                    rsValue = new SWVariant(dblNumber, dblNumber.GetType());
                }
                catch
                {
                    try
                    {
                        // Text that decimal cannot parse, such as a value beyond decimal's range,
                        // is retried as double.
                        double dblNumber = Double.Parse(stValue, System.Globalization.CultureInfo.InvariantCulture);
                        rsValue = new SWVariant(dblNumber, dblNumber.GetType());
                    }
                    catch
                    {
                        throw new SweetMagicException("InValid Number");
                    }
                }
            }
            else
            {
                // Without a period the type depends on the text length, sign included, and then on
                // the value's range. Text of 20 or more characters parses as decimal and narrows
                // to Int64 when it fits. Text of 10 to 19 characters parses as long and narrows to
                // Int32 when it fits, and shorter text is parsed as Int32.
                if (stValue.Length >= 20)
                {
                    try
                    {
                        decimal number = Decimal.Parse(stValue);
                        if (number > 0 && number <= Int64.MaxValue || number < 0 && number >= Int64.MinValue)
                        {
                            Int64 intNumber = Int64.Parse(stValue);
                            rsValue = new SWVariant(intNumber, intNumber.GetType());
                        }
                        else
                        {
                            rsValue = new SWVariant(number, number.GetType());
                        }
                    }
                    catch
                    {
                        throw new SweetMagicException("InValid Number");
                    }
                }
                else if (stValue.Length >= 10)
                {
                    try
                    {
                        // For example, "2147483648" is ten characters and exceeds Int32.MaxValue,
                        // so it stays long; "-123456789" is also ten characters but fits, so it
                        // becomes Int32.
                        long number = long.Parse(stValue);
                        if (number > 0 && number <= Int32.MaxValue || number < 0 && number >= Int32.MinValue)
                        {
                            Int32 intNumber = Int32.Parse(stValue);
                            rsValue = new SWVariant(intNumber, intNumber.GetType());
                        }
                        else
                        {
                            rsValue = new SWVariant(number, number.GetType());
                        }
                    }
                    catch
                    {
                        throw new SweetMagicException("InValid Number");
                    }
                }
                else
                {
                    try
                    {
                        Int32 intNumber = Int32.Parse(stValue);
                        rsValue = new SWVariant(intNumber, intNumber.GetType());
                    }
                    catch
                    {
                        throw new SweetMagicException("InValid Number");
                    }
                }
            }
            return rsValue;
        }
        /// <summary>
        /// 文字列のエスケープ文字をデコードします。
        /// </summary>
        /// <param name="stValue"></param>
        /// <returns></returns>
        private string decodeEscapeString(string stValue)
        {
            // Null or empty text is returned unchanged.
            if (stValue == null || stValue.Length == 0)
            {
                return stValue;
            }

            // Doubled backslashes are reduced first, then escaped double and single quotes are
            // decoded; for example, the characters a\'b become a'b.
            stValue = stValue.Replace("\\\\", "\\");
            stValue = stValue.Replace("\\\"", "\"");
            stValue = stValue.Replace("\\'", "'");
            return stValue;
        }
        /// <summary>
        /// Functionクラスからメソッドを取得します。
        /// </summary>
        /// <param name="stName"></param>
        /// <returns></returns>
        private MethodInfo getFunction(String stName)
        {
            // Returns the first method in methodList with the given name, or null when none
            // matches.
            MethodInfo method = null;

            foreach (MethodInfo minfo in methodList)
            {
                if (minfo.Name.Equals(stName))
                {
                    method = minfo;
                    break;
                }
            }
            return method;
        }
    }
}
