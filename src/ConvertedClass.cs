using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// One Objective-C class read from its .h and .m lines for the code converter: names, variables,
/// methods sorted into the groups CodeConverter writes, and the C# text built with addLine.
/// </summary>
public class ConvertedClass
{
	public string className = string.Empty;
	public string baseClassName = string.Empty;

	public string classString = string.Empty;
	public int tabLevel = 0;

	public Dictionary<string, data_Variable> privateVariables = new Dictionary<string, data_Variable>();
	public Dictionary<string, data_Variable> publicVariables = new Dictionary<string, data_Variable>();

	/// <summary>
	/// Declared in the header but never implemented; written commented out.
	/// </summary>
	public Dictionary<string, data_Method> rogueMethods = new Dictionary<string, data_Method>();
	/// <summary>
	/// init, written first as an override of the base object's init.
	/// </summary>
	public Dictionary<string, data_Method> inheritedMethodsTop = new Dictionary<string, data_Method>();
	public Dictionary<string, data_Method> staticMethods = new Dictionary<string, data_Method>();
	public Dictionary<string, data_Method> publicMethods = new Dictionary<string, data_Method>();
	/// <summary>
	/// update and dealloc, written last as overrides of Update and destruct.
	/// </summary>
	public Dictionary<string, data_Method> inheritedMethodsBottom = new Dictionary<string, data_Method>();

	// header declarations by selector, removed as their bodies are found
	private Dictionary<string, data_Method> _declaredMethods = new Dictionary<string, data_Method>();

	public void addLine(string s)
	{
		classString += new string('\t', Math.Max(tabLevel, 0)) + s + "\n";
	}

	public void addLineBreak()
	{
		classString += "\n";
	}

	/// <summary>
	/// Custom types give "UNKNOWN_TYPE"; the caller then uses the method's stored type name.
	/// </summary>
	public string getStringFromDataType(ENUM_DataType inType)
	{
		switch (inType)
		{
		case ENUM_DataType.dt_void:
			return "void";
		case ENUM_DataType.dt_bool:
			return "bool";
		case ENUM_DataType.dt_int:
			return "int";
		case ENUM_DataType.dt_float:
			return "float";
		case ENUM_DataType.dt_string:
			return "string";
		case ENUM_DataType.dt_list:
			return "List<DT_UNKNOWN>";
		case ENUM_DataType.dt_dictionary:
			return "Dictionary<string,DT_UNKNOWN>";
		case ENUM_DataType.dt_baseObj:
			return "MGBaseObject";
		default:
			return "UNKNOWN_TYPE";
		}
	}

	private static readonly string[,] _globalReplacements = new string[,]
	{
		{ @"@""", "\"" },
		{ @"\bself\b", "this" },
		{ @"\bsuper\b", "base" },
		{ @"\bYES\b", "true" },
		{ @"\bNO\b", "false" },
		{ @"\bnil\b", "null" },
		{ @"\bNSLog\s*\(", "Debug.Log(" },
		{ @"\bCGO_", "GE_" },
	};

	/// <summary>
	/// Word swaps of Objective-C names and literals for their C# counterparts; message syntax is
	/// left as it is.
	/// </summary>
	public string finalGlobalReplacements(string inCode)
	{
		string s = inCode;
		for (int i = 0; i < _globalReplacements.GetLength(0); i++)
			s = Regex.Replace(s, _globalReplacements[i, 0], _globalReplacements[i, 1]);
		return s;
	}

	/// <summary>
	/// Reads the @interface line (class and base names), the instance variables between its braces
	/// (private unless under @public), @property lines (public) and the method declarations.
	/// </summary>
	public void parseHeader(List<string> inLines)
	{
		bool inIvars = false;
		bool ivarsPublic = false;

		foreach (string raw in inLines)
		{
			string line = raw.Trim();
			Match m = Regex.Match(line, @"^@interface\s+(\w+)\s*(?::\s*(\w+))?");
			if (m.Success)
			{
				className = m.Groups[1].Value;
				// NSObject has no C# counterpart, so such classes get no base
				baseClassName = m.Groups[2].Value == "NSObject" ? string.Empty : m.Groups[2].Value;
				inIvars = line.EndsWith("{");
			}
			else if (line == "{")
				inIvars = true;
			else if (inIvars)
			{
				if (line.StartsWith("}"))
					inIvars = false;
				else if (line.StartsWith("@"))
					ivarsPublic = line == "@public";
				else
					addVariable(line, ivarsPublic ? publicVariables : privateVariables);
			}
			else if (line.StartsWith("@property"))
			{
				// a property replaces the instance variable of the same name
				data_Variable v = addVariable(Regex.Replace(line, @"^@property\s*(\([^)]*\))?", string.Empty).Trim(), publicVariables);
				if (v != null)
					privateVariables.Remove(v.variableName);
			}
			else if (isMethodStart(line))
			{
				string selector;
				data_Method method = parseMethodSignature(line, out selector);
				_declaredMethods[selector] = method;
			}
		}
	}

	/// <summary>
	/// Reads every method body of the @implementation and sorts the methods; declarations that got
	/// no body become rogue methods. Call after parseHeader.
	/// </summary>
	public void parseBody(List<string> inLines)
	{
		data_Method method = null;
		string selector = null;
		string signature = null;
		bool isStatic = false;
		int depth = 0;

		foreach (string raw in inLines)
		{
			string text = raw;
			if (method == null)
			{
				string line = raw.Trim();
				if (signature == null && !isMethodStart(line))
					continue;
				signature = signature == null ? line : signature + " " + line;
				int brace = signature.IndexOf('{');
				if (brace < 0)
				{
					// a declaration (ends with ';') has no body
					if (signature.Contains(";"))
						signature = null;
					continue;
				}
				isStatic = signature.StartsWith("+");
				method = parseMethodSignature(signature.Substring(0, brace), out selector);
				text = signature.Substring(brace + 1);
				signature = null;
				depth = 1;
			}

			depth += countOf(text, '{') - countOf(text, '}');
			if (depth > 0)
			{
				if (text.Trim().Length > 0 || method.bodyLines.Count > 0)
					method.bodyLines.Add(text);
				continue;
			}

			// the closing brace ends the method
			string last = text.Substring(0, text.LastIndexOf('}'));
			if (last.Trim().Length > 0)
				method.bodyLines.Add(last);
			sortMethod(method, selector, isStatic);
			method = null;
		}

		foreach (KeyValuePair<string, data_Method> kvp in _declaredMethods)
			rogueMethods[kvp.Key] = kvp.Value;
	}

	/// <summary>
	/// "NSString *name;" as a variable of the given group; null for a line that declares none.
	/// </summary>
	private data_Variable addVariable(string inDecl, Dictionary<string, data_Variable> inGroup)
	{
		Match m = Regex.Match(inDecl, @"^(\w+)[\s\*]+(\w+)\s*;");
		if (!m.Success)
			return null;

		data_Variable v = new data_Variable();
		v.variableName = m.Groups[2].Value;
		v.dataType = parseDataType(m.Groups[1].Value, out v.customDataTypeName);
		inGroup[v.variableName] = v;
		return v;
	}

	/// <summary>
	/// Maps an Objective-C type to the converter's data types; any other type is custom under its
	/// own name (CGO_ becomes GE_, id becomes object).
	/// </summary>
	private ENUM_DataType parseDataType(string typeText, out string customName)
	{
		customName = typeText.Replace("*", string.Empty).Trim();
		switch (customName)
		{
		case "void":
			return ENUM_DataType.dt_void;
		case "BOOL":
		case "bool":
			return ENUM_DataType.dt_bool;
		case "int":
		case "NSInteger":
		case "NSUInteger":
			return ENUM_DataType.dt_int;
		case "float":
		case "double":
		case "CGFloat":
			return ENUM_DataType.dt_float;
		case "NSString":
		case "NSMutableString":
			return ENUM_DataType.dt_string;
		case "NSArray":
		case "NSMutableArray":
			return ENUM_DataType.dt_list;
		case "NSDictionary":
		case "NSMutableDictionary":
			return ENUM_DataType.dt_dictionary;
		case "SpriteObject2D":
		case "Mesh2d":
			return ENUM_DataType.dt_baseObj;
		case "id":
			customName = "object";
			return ENUM_DataType.dt_custom;
		}
		customName = customName.Replace("CGO_", "GE_");
		return ENUM_DataType.dt_custom;
	}

	private static bool isMethodStart(string line)
	{
		return Regex.IsMatch(line, @"^[-+]\s*\(");
	}

	/// <summary>
	/// "- (void)setA:(int)a withB:(float)b" gives setAWithB(int a, float b) under the selector
	/// "setA:withB:".
	/// </summary>
	private data_Method parseMethodSignature(string inSignature, out string selector)
	{
		data_Method m = new data_Method();
		m.accessibility = "public";

		Match r = Regex.Match(inSignature, @"^[-+]\s*\(([^)]*)\)");
		m.returnType = parseDataType(r.Groups[1].Value, out m.customReturnTypeName);
		string rest = inSignature.Substring(r.Length).Trim().TrimEnd(';');

		selector = string.Empty;
		foreach (Match p in Regex.Matches(rest, @"(\w*)\s*:\s*\(([^)]*)\)\s*(\w+)"))
		{
			string part = p.Groups[1].Value;
			selector += part + ":";
			if (m.methodName.Length == 0)
				m.methodName = part;
			else if (part.Length > 0)
				m.methodName += char.ToUpperInvariant(part[0]) + part.Substring(1);

			data_Variable v = new data_Variable();
			v.variableName = p.Groups[3].Value;
			v.dataType = parseDataType(p.Groups[2].Value, out v.customDataTypeName);
			m.methodParameters.Add(v);
		}

		if (selector.Length == 0)
			selector = m.methodName = Regex.Match(rest, @"^\w+").Value;
		return m;
	}

	/// <summary>
	/// Class methods are static; init, update and dealloc override the base object's init, Update
	/// and destruct when the class has a base; the rest are public.
	/// </summary>
	private void sortMethod(data_Method m, string selector, bool isStatic)
	{
		_declaredMethods.Remove(selector);

		if (isStatic)
		{
			staticMethods[selector] = m;
			return;
		}

		if (baseClassName != string.Empty)
		{
			if (selector == "init")
			{
				m.returnType = ENUM_DataType.dt_void;
				m.overrideInfo = "override";
				inheritedMethodsTop[selector] = m;
				return;
			}
			if (selector == "update" || selector == "update:" || selector == "dealloc")
			{
				m.methodName = selector == "dealloc" ? "destruct" : "Update";
				m.returnType = ENUM_DataType.dt_void;
				m.methodParameters.Clear();
				m.overrideInfo = "override";
				inheritedMethodsBottom[selector] = m;
				return;
			}
		}

		publicMethods[selector] = m;
	}

	private static int countOf(string s, char c)
	{
		int n = 0;
		foreach (char ch in s)
		{
			if (ch == c)
				n++;
		}
		return n;
	}
}
