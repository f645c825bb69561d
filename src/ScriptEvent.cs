/*
 * Holds scripted text events and picks which text to emit for a number. A ScriptEvent has a name,
 * its own text and an ordered list of ScriptCondition. Each condition compiles its string, when
 * assigned, into a ScriptCompiledCondition: a comparison operator and an integer.
 * BuildTextWithCond tries the conditions in order, and the first match hands its text and text
 * type to ScriptsManager.BuildText; only when none matches is the event's own text used. Verify
 * checks a definition and throws on the first problem.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

[System.Serializable]
public sealed class ScriptEvent
{
    public string name;
    public string[][] text;
    [NonSerialized]
    private TextType _text_type;
    public ScriptCondition[] conditions;

    public string text_type
    {
        get
        {
            return TextTypeMeta.ToString(_text_type);
        }

        set
        {
            this._text_type = TextTypeMeta.ToTextType(value);
        }
    }

    public void BuildText(List<string> scripts)
    {
        ScriptsManager.BuildText(scripts, this.text, this._text_type);
    }

    public void BuildTextWithCond(List<string> scripts, int param)
    {
        // A null conditions list counts as empty. With conditions ">=100" then "<10", a param of 5
        // fails the first and takes the second's text. A param of 50 matches neither and falls
        // through to the event's own text.
        foreach (ScriptCondition cond in this.conditions ?? new ScriptCondition[0])
        {
            if (cond.BuildTextIf(scripts, param))
            {
                return;
            }
        }

        // With no own text and no matching condition, nothing is added to the list.
        if (this.text != null)
        {
            this.BuildText(scripts);
        }
    }

    public void Verify(bool strictly)
    {
        Debug.Log("スクリプト定義ファイルのイベント'" + this.name + "'の検証を行います");

        if (this.name == null)
        {
            throw new Exception("スクリプト定義ファイルでイベント名が定義されていないものがあります");
        }

        // The name may hold only ASCII letters, digits and underscores, and needs at least one of
        // them, so an empty name also fails.
        if (!Regex.IsMatch(this.name, "^[A-Za-z0-9_]+$"))
        {
            throw new Exception("スクリプト定義ファイルのイベント'" + this.name + "'ですが、名前は英数字アンダーバーで定義してください");
        }

        // An event needs at least one of text and conditions; when both are present, both are
        // checked.
        if (this.text == null && this.conditions == null)
        {
            throw new Exception("スクリプト定義ファイルのイベント'" + this.name + "'は、textまたはconditionsを定義してください");
        }

        if (this.text != null)
        {
            ScriptsManager.VerifyText(this.text, strictly);
        }

        if (this.conditions != null)
        {
            foreach (ScriptCondition cond in this.conditions)
            {
                cond.Verify(strictly);
            }
        }

        Debug.Log("スクリプト定義ファイルのイベント'" + this.name + "'の検証に成功しました");
    }

}

[System.Serializable]
public sealed class ScriptCondition
{
    public string condition
    {
        get
        {
            return this.compiledCondition.ToString();
        }

        set
        {
            // The string is compiled at assignment, so a malformed condition throws here rather
            // than at Check.
            this.compiledCondition = ScriptCompiledCondition.Build(value);
        }
    }

    [NonSerialized]
    private ScriptCompiledCondition compiledCondition;

    public string[][] text;
    public string text_type
    {
        get
        {
            return TextTypeMeta.ToString(this._text_type);
        }

        set
        {
            this._text_type = TextTypeMeta.ToTextType(value);
        }
    }

    [NonSerialized]
    private TextType _text_type;

    public void Verify(bool strictly)
    {
        if (this.condition == null)
        {
            throw new Exception("スクリプト定義ファイルでconditionが定義されていないScriptConditionがあります");
        }

        if (this.text == null)
        {
            throw new Exception("スクリプト定義ファイルでtextが定義されていないScriptConditionがあります");
        }

        ScriptsManager.VerifyText(this.text, strictly);
    }

    public bool BuildTextIf(List<string> scripts, int value)
    {
        if (this.CheckCondition(value))
        {
            // On a match, the condition's own text type is used, not the event's.
            ScriptsManager.BuildText(scripts, this.text, this._text_type);
            return true;
        }

        return false;
    }


    private bool CheckCondition(int value)
    {
        return this.compiledCondition.Check(value);
    }
}

sealed class ScriptCompiledCondition
{
    private ScriptCompiledCondition(string str, ScriptConditionMatcher op, int right)
    {
        if (str == null)
        {
            throw new NullReferenceException();
        }

        if (op == null)
        {
            throw new NullReferenceException();
        }

        this.str = str;
        this.op = op;
        this.right = right;
    }

    /// <summary>
    /// The operator group tries "&lt;" before "&lt;=". For "&lt;=5" the digit group then fails on
    /// "=", so the regex backtracks to "&lt;=" and yields operator "&lt;=" and value 5. Check(3)
    /// then gives 3 &lt;= 5, which is true.
    /// </summary>
    private static Regex REGEX_CONDITION = new Regex("^(=|<|>|<=|>=|!=)([0-9]+)$");
    private delegate bool ScriptConditionMatcher(int l, int r);
    private static ScriptConditionMatcher eq = (l, r) => l == r;
    private static ScriptConditionMatcher gt = (l, r) => l > r;
    private static ScriptConditionMatcher lt = (l, r) => l < r;
    private static ScriptConditionMatcher ge = (l, r) => l >= r;
    private static ScriptConditionMatcher le = (l, r) => l <= r;
    private static ScriptConditionMatcher ne = (l, r) => l != r;
    private static Dictionary<string, ScriptConditionMatcher> OPS = new Dictionary<string, ScriptConditionMatcher> {
            { "=", eq },
            { "<", lt },
            { ">", gt },
            { "<=", le },
            { ">=", ge },
            { "!=", ne } 
        };

    /// <summary>
    /// The only way to build a condition, since the constructor is private.
    /// </summary>
    public static ScriptCompiledCondition Build(string s)
    {
        var match = REGEX_CONDITION.Match(s);
        if (!match.Success)
        {
            throw new Exception("スクリプト定義ファイルのイベント条件'" + s + "'は構文違反です");
        }

        var opKey = match.Groups[1].Value;
        if (!OPS.ContainsKey(opKey))
        {
            throw new Exception("スクリプト定義ファイルのイベント条件の演算子'" + opKey + "'は未対応");
        }
        var op = OPS[opKey];

        int right;
        var rkey = match.Groups[2].Value;
        // The digit group always matches here, but a value beyond int range, such as
        // "=99999999999", fails TryParse and throws.
        if (!int.TryParse(rkey, out right))
        {
            throw new Exception("スクリプト定義ファイルのイベント条件の条件値'" + rkey + "'を数値に変換できません");
        }

        return new ScriptCompiledCondition(s, op, right);
    }

    private ScriptConditionMatcher op;
    private int right;
    /// <summary>
    /// The original text is kept so that ToString, and with it the condition property, gives back
    /// exactly what was assigned.
    /// </summary>
    private String str;

    /// <summary>
    /// 値が条件に一致するか判定します。
    /// </summary>
    /// <param name="left">条件と比較する値</param>
    /// <returns>値が条件に一致するか</returns>
    public bool Check(int left)
    {
        return this.op(left, this.right);
    }

    public override String ToString()
    {
        return this.str;
    }
}
