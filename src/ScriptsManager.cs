/*
 * Holds a static registry of named text events, loaded from the JSON text asset "scripts", and of
 * named string variables, and builds randomized lines from them. Init runs once. It sets
 * playerName, enemyName and messengerName from PlayerPrefs or defaults, parses the JSON into
 * ScriptEvent objects keyed by name, then has each event verify itself. OnEvent and
 * OnEventWithCond look up an event and let it append lines to a caller's list. BuildText and
 * Render pick lines and replace each {name} with its variable's value.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;


public static class ScriptsManager
{
    // レンダラーで使用する正規表現Example : {playerName}
    private static Regex RENDERER = new Regex(@"\{([^\}]+)\}");
    // レンダラーで使用する関数  
    private static MatchEvaluator ME = new MatchEvaluator(RenderVariable);
    // ロック参照のための何も入っていないやつ
    private static object locko = new object();

    // 定義ファイル初期化済みか？
    private static bool inited = false;
    // 利用している変数一覧
    private static Dictionary<string, string> variables = new Dictionary<string, string>();
    // 定義されているイベント一覧
    private static Dictionary<string, ScriptEvent> events = new Dictionary<string, ScriptEvent>();


    /// <summary>
    /// 強制初期化
    /// </summary>
	public static void ForceInit(bool strictly = true)
	{
        // Both dictionaries are cleared under the lock so that Init can Add the same variables and
        // events again without duplicate-key errors.
        lock (locko)
        {
            if (inited)
            {
                Debug.Log("スクリプト定義ファイルの初期化はされいましたが強制初期化します");
            }
            variables.Clear();
            events.Clear();
            inited = false;
        }
        Init(strictly);
    }

	/// <summary>
	/// 初期化(排他処理OK)スクリプト定義ファイルの終了チェックをしている
	/// </summary>
    /// <param name="strictly">strict modeかどうか。変数宣言のない変数が利用されていたら警告（利用できなくなる）</param>
	public static void Init(bool strictly = true)
    {
        // The first check skips the lock once initialization is done. The second, under the lock,
        // stops two callers that both passed the first check from loading twice. inited is set
        // only after InternalInit returns, so a throw leaves it false.
        if (inited)
        {
            Debug.Log("スクリプト定義ファイルの初期化はすでに完了しています(1)");
            return;
        }
        lock (locko)
        {
            if (inited)
            {
                Debug.Log("スクリプト定義ファイルの初期化はすでに完了しています(2)");
                return;
            }

            Debug.Log("スクリプト定義ファイルの初期化を開始します");
            InternalInit(strictly);
            Debug.Log("スクリプト定義ファイルの初期化が完了しました");
            inited = true;
        }
    }

    /// <summary>
    /// 定義されているイベントを検証し、致命的なエラーが発生しないか検査をする
    /// </summary>
    /// <param name="strictly"></param>
    public static void Verify(bool strictly)
    {
        Debug.Log("スクリプト定義ファイルの検証を行います");
        foreach (var ev in events)
        {
            ev.Value.Verify(strictly);
        }
        Debug.Log("スクリプト定義ファイルの検証に成功しました");
    }


    public static void VerifyText(string[][] text, bool strictly = true)
    {
        foreach (var line in text)
        {
            foreach (var t in line)
            {
                MatchCollection result = RENDERER.Matches(t);
                foreach (Match m in result)
                {
                    string key = m.Groups[1].Value;
                    // Names may hold only ASCII letters, digits and underscores. In strict mode
                    // they must also already be set with SetVariable, so variables have to be set
                    // before verification.
                    if (!Regex.IsMatch(key, @"^[A-Za-z0-9_]+$"))
                    {
                        throw new Exception("スクリプト定義ファイル '"+t+"'の変数'" + key + "'は変数名の仕様に違反しています");
                    }
                    if (strictly && ! variables.ContainsKey(key))
                    {
                        throw new Exception("スクリプト定義ファイル '" + t + "'の変数'" + key + "'は定義されていない変数です");
                    }
                }
            }
        }
    }


    /// <summary>
    /// オーサリングツールで作成した定義ファイルを読み込む
    /// </summary>
    private static void InternalInit(bool strictly)
    {
        // 定義済み変数の定義
		if( PlayerPrefs.GetString( "playerName" ) != string.Empty ) {
			// The broadName preference is stored under the variable name messengerName.
			SetVariable( "playerName",  PlayerPrefs.GetString( "playerName" ) );		
		}
		else {
			SetVariable( "playerName",  "鈴木" );
		}

		if( PlayerPrefs.GetString( "enemyName" ) != string.Empty ) {
			SetVariable( "enemyName", PlayerPrefs.GetString( "enemyName" ) );	
		}
		else {
			SetVariable( "enemyName",  "佐藤" );
		}

		if( PlayerPrefs.GetString( "broadName" ) != string.Empty ) {
				SetVariable( "messengerName", PlayerPrefs.GetString( "broadName" ) );
			
		}
		else {
				SetVariable( "messengerName",  "田中" );
		}

        // jsonファイルのロード
        Load();

        // 変数類の検査
        Verify(strictly);

    }

    /// <summary>
    /// 定義ファイルを読み込む
    /// </summary>
    private static void Load()
    {
		TextAsset data = Resources.Load ("scripts") as TextAsset;		

        ScriptEvent[] eventlist;
        // A parse failure, or null asset text, is rethrown as a new exception with the original as
        // its inner exception.
        try
        {
            //	文字列を分解して、JSON解析してArray型の変数に代入していく前準備
            eventlist = JsonMapper.ToObject<ScriptEvent[]>(data.text);
        }
        catch (Exception e)
        {
			Debug.Log( data );
            throw new Exception("スクリプト定義ファイルが破損しています\n", e);
        }
        // 定義されているイベントを登録する
        foreach (ScriptEvent ev in eventlist)
        {
            // A repeated event name aborts loading. Events added before it stay in the dictionary,
            // while inited stays false.
            if (events.ContainsKey(ev.name))
            {
                throw new Exception("スクリプト定義ファイルで、イベント '" + ev.name + "'が重複しています");
            }
            events.Add(ev.name, ev);


            Debug.Log("スクリプト定義ファイルからイベント '" + ev.name + "'を読み込みました");
        }


    }
    /// <summary>
    /// jsonファイルを文字列として読み込む
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private static string LoadJson(string name)
    {
        FileInfo fi = new FileInfo(Application.dataPath + "/" + name);

        string jsonstr;
        using (StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8))
        {

			jsonstr = sr.ReadToEnd();
        }
        return jsonstr;
    }

    /// <summary>
    /// 変数をセットする
    /// </summary>
    /// <param name="name">変数名</param>
    /// <param name="value">値(string)</param>
    public static void SetVariable(string name, string value)
    {

		Debug.Log ("SetVariable:" + name + "=>" + value);
        // Dictionary.Add throws on an existing name, so each variable can be set only once per
        // initialization.
        variables.Add(name, value);
    }

    /// <summary>
    /// 文章表示イベント: パラグラフの選択を行う
    /// </summary>
    /// <param name="eventname"></param>
    /// <param name="scripts"></param>
    public static void OnEvent(string eventname, List<string> scripts)
    {
        // イベントが定義されているか
        if (!events.ContainsKey(eventname))
        {
            throw new Exception("スクリプト定義ファイルにイベント'" + eventname + "'は定義されていません");
        }

        var evobj = events[eventname];
        evobj.BuildText( scripts );
    }

    //AP用リワード
    public static void OnEventWithCond(string eventname, List<string> scripts, int cond)
    {
        // イベントが定義されているか
        if (!events.ContainsKey(eventname))
        {
            throw new Exception("スクリプト定義ファイルにイベント'" + eventname + "'は定義されていません");
        }

        var evobj = events[eventname];

        evobj.BuildTextWithCond(scripts, cond);
    }

    // テキスト表示を行う関数
    public static void BuildText( List<string> scripts, string[][] text, TextType text_type )
    {
        // serial picks one row and renders all its strings in order; parallel renders one random
        // string from every row. For [[a,b],[c]], serial adds either a and b, or c alone; parallel
        // adds a or b, then c. Random.Range with ints excludes its upper bound, so every index is
        // valid for a non-empty array.
        switch( text_type ) {
		case TextType.serial:
			//text = [ [ "a","b","c" ], ["d","e","f","g"], ["h"] ]
			foreach (string s in text[UnityEngine.Random.Range(0, text.Length)])
			{
				scripts.Add(Render(s));
			}
			break;
		case TextType.parallel:
			//text = [ ["a","d","h"], ["b","e"], ["c","f","g"] ]
			foreach( string[] texts in text )
			{
				scripts.Add(Render(texts[UnityEngine.Random.Range(0, texts.Length)]));
			}
			break;
		}
    }


    // レンダラーを使って文字列置換を行う
    // {変数名} の文字を変数の値に変換する
    public static string Render(string s)
    {
        // Each {name} match goes to RenderVariable; for example, "{playerName} wins" becomes the
        // stored name followed by " wins".
        return RENDERER.Replace(s, ME);
    }

    // レンダラーを使って文字列置換を行う
    // {変数名} の文字を変数の値に変換する
    // 変数を解決できなければエラー
    private static string RenderVariable(Match m)
	{

		string key = m.Groups[1].Value;

		// An unknown name throws an exception that lists every defined variable with its value.
		if( !variables.ContainsKey(key) )
		{       // 変数が定義されていない

			string errstr = "";
			errstr = "スクリプト用jsonで利用されている変数'" + key + "'は定義されていません\n";
			errstr = errstr + "定義されている変数:\n";
			foreach(var v in variables)
			{
				errstr = errstr + v.Key + "=>" + v.Value + "\n";
			}

			throw new Exception(errstr);
		}

		return variables[key];
	}
}

//	テキスト表示の方法を直列か並列で切り替えていくための変数
public enum TextType
{
	serial,		//テキストを連結 a + b + c
	parallel	//テキストを並列 a、d、h
}

public static class TextTypeMeta
{
	private static string[] strings = {
		"serial",
		"parallel",
	};

	public static string ToString(TextType t)
	{
		return strings[(int)t];
	}

    public static TextType ToTextType(string s)
    {
        // A null string maps to serial. An unknown string gives IndexOf's -1 cast to TextType,
        // which matches neither case in BuildText, so nothing is added.
        if (s == null)
        {
            return TextType.serial;
        }
        return (TextType)Array.IndexOf(strings, s);
    }
}
