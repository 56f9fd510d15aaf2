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

	// methods seen in declarations (selector -> method, and whether it is a class method)
	private Dictionary<string, data_Method> _declaredMethods = new Dictionary<string, data_Method>();
	private Dictionary<string, bool> _declaredStatic = new Dictionary<string, bool>();
	private List<string> _definedSelectors = new List<string>();

	#region Output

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
		{ @"\bBOOL\b", "bool" },
		{ @"\bCGFloat\b", "float" },
		{ @"\bNSU?Integer\b", "int" },
		{ @"\bNSMutableString\s*\*", "string " },
		{ @"\bNSString\s*\*", "string " },
		{ @"\bNSLog\s*\(", "Debug.Log(" },
		{ @"\bSpriteObject2D\b", "MGBaseObject" },
		{ @"\bMesh2d\b", "MGBaseObject" },
		{ @"\bCGO_", "GE_" },
	};

	/// <summary>
	/// Word-level swaps of Objective-C names and literals for their C# counterparts; message
	/// syntax is left as it is.
	/// </summary>
	public string finalGlobalReplacements(string inCode)
	{
		string s = inCode;
		for (int i = 0; i < _globalReplacements.GetLength(0); i++)
		{
			s = Regex.Replace(s, _globalReplacements[i, 0], _globalReplacements[i, 1]);
		}
		return s;
	}

	#endregion

	#region Parsing

	/// <summary>
	/// Reads the @interface: class and base names, instance variables (private unless under
	/// @public), @property declarations (public) and method declarations.
	/// </summary>
	public void parseHeader(List<string> inLines)
	{
		parseInterfaceLines(inLines, false);
	}

	/// <summary>
	/// Reads the class extension and @implementation blocks: their variables (private) and every
	/// method body, then sorts the methods. Call after parseHeader.
	/// </summary>
	public void parseBody(List<string> inLines)
	{
		bool inBlockComment = false;
		bool inInterface = false;
		bool inImplementation = false;
		bool inIvarBlock = false;
		bool ivarsPublic = false;
		string pendingDecl = null;

		data_Method currentMethod = null;
		bool currentStatic = false;
		string currentSelector = null;
		string pendingSignature = null;
		int depth = 0;

		for (int i = 0; i < inLines.Count; i++)
		{
			string raw = inLines[i];

			// collecting a method body
			if (currentMethod != null)
			{
				int closeAt = findBalancingBrace(raw, ref depth, ref inBlockComment);
				if (closeAt < 0)
				{
					currentMethod.bodyLines.Add(raw);
				}
				else
				{
					string before = raw.Substring(0, closeAt);
					if (before.Trim().Length > 0)
						currentMethod.bodyLines.Add(before);
					finishMethod(currentMethod, currentSelector, currentStatic);
					currentMethod = null;
				}
				continue;
			}

			string line = stripComments(raw, ref inBlockComment).Trim();

			// a method signature waiting for its opening brace
			if (pendingSignature != null)
			{
				int braceAt = line.IndexOf('{');
				if (braceAt < 0)
				{
					pendingSignature += " " + line;
					continue;
				}
				pendingSignature += " " + line.Substring(0, braceAt);
				currentMethod = startMethod(pendingSignature, out currentSelector, out currentStatic);
				pendingSignature = null;
				depth = 1;
				string afterBrace = raw.Substring(raw.IndexOf('{') + 1);
				if (collectSameLineBody(afterBrace, currentMethod, ref depth, ref inBlockComment))
				{
					finishMethod(currentMethod, currentSelector, currentStatic);
					currentMethod = null;
				}
				continue;
			}

			if (line.Length == 0)
				continue;

			if (line.StartsWith("@interface"))
			{
				Match m = Regex.Match(line, @"@interface\s+(\w+)");
				if (m.Success && className == string.Empty)
					className = m.Groups[1].Value;
				inInterface = true;
				inIvarBlock = line.Contains("{");
				ivarsPublic = false;
				continue;
			}

			if (line.StartsWith("@implementation"))
			{
				Match m = Regex.Match(line, @"@implementation\s+(\w+)");
				if (m.Success && className == string.Empty)
					className = m.Groups[1].Value;
				inImplementation = true;
				inIvarBlock = line.Contains("{");
				ivarsPublic = false;
				continue;
			}

			if (line.StartsWith("@end"))
			{
				inInterface = false;
				inImplementation = false;
				inIvarBlock = false;
				continue;
			}

			if (inIvarBlock)
			{
				if (line.StartsWith("}"))
				{
					inIvarBlock = false;
					continue;
				}
				readIvarLine(line, ref ivarsPublic, ref pendingDecl, true);
				continue;
			}

			if ((inInterface || inImplementation) && line.StartsWith("{"))
			{
				inIvarBlock = true;
				continue;
			}

			// a class extension declares private members
			if (inInterface)
			{
				readInterfaceMemberLine(line, ref pendingDecl, true);
				continue;
			}

			if (inImplementation && isMethodStart(line))
			{
				int braceAt = line.IndexOf('{');
				if (braceAt < 0)
				{
					pendingSignature = line;
					continue;
				}
				currentMethod = startMethod(line.Substring(0, braceAt), out currentSelector, out currentStatic);
				depth = 1;
				string afterBrace = raw.Substring(raw.IndexOf('{') + 1);
				if (collectSameLineBody(afterBrace, currentMethod, ref depth, ref inBlockComment))
				{
					finishMethod(currentMethod, currentSelector, currentStatic);
					currentMethod = null;
				}
			}
		}

		// declared but never implemented
		foreach (KeyValuePair<string, data_Method> kvp in _declaredMethods)
		{
			if (!_definedSelectors.Contains(kvp.Key) && !rogueMethods.ContainsKey(kvp.Key))
			{
				rogueMethods.Add(kvp.Key, kvp.Value);
			}
		}
	}

	private void parseInterfaceLines(List<string> inLines, bool asPrivate)
	{
		bool inBlockComment = false;
		bool inInterface = false;
		bool inIvarBlock = false;
		bool ivarsPublic = false;
		string pendingDecl = null;

		foreach (string raw in inLines)
		{
			string line = stripComments(raw, ref inBlockComment).Trim();
			if (line.Length == 0)
				continue;

			if (line.StartsWith("@interface"))
			{
				Match m = Regex.Match(line, @"@interface\s+(\w+)\s*(\([^)]*\))?\s*(?::\s*(\w+))?");
				if (m.Success && className == string.Empty)
				{
					className = m.Groups[1].Value;
					// NSObject has no C# counterpart, so such classes get no base
					string b = m.Groups[3].Value;
					baseClassName = b == "NSObject" ? string.Empty : b;
				}
				inInterface = true;
				inIvarBlock = line.Contains("{");
				ivarsPublic = false;
				continue;
			}

			if (!inInterface)
				continue;

			if (line.StartsWith("@end"))
			{
				inInterface = false;
				inIvarBlock = false;
				continue;
			}

			if (inIvarBlock)
			{
				if (line.StartsWith("}"))
				{
					inIvarBlock = false;
					continue;
				}
				readIvarLine(line, ref ivarsPublic, ref pendingDecl, asPrivate);
				continue;
			}

			if (line.StartsWith("{"))
			{
				inIvarBlock = true;
				continue;
			}

			readInterfaceMemberLine(line, ref pendingDecl, asPrivate);
		}
	}

	private void readIvarLine(string line, ref bool ivarsPublic, ref string pendingDecl, bool forcePrivate)
	{
		switch (line)
		{
		case "@public":
			ivarsPublic = true;
			return;
		case "@private":
		case "@protected":
		case "@package":
			ivarsPublic = false;
			return;
		}

		foreach (data_Variable v in parseVariableDeclaration(line))
		{
			addVariable(v, ivarsPublic && !forcePrivate, false);
		}
	}

	/// <summary>
	/// A @property or a method declaration inside an @interface block; a declaration may run over
	/// several lines up to its ';'.
	/// </summary>
	private void readInterfaceMemberLine(string line, ref string pendingDecl, bool asPrivate)
	{
		if (pendingDecl != null)
		{
			pendingDecl += " " + line;
		}
		else if (line.StartsWith("@property") || isMethodStart(line))
		{
			pendingDecl = line;
		}
		else
		{
			return;
		}

		if (!pendingDecl.Contains(";"))
			return;

		string decl = pendingDecl.Substring(0, pendingDecl.IndexOf(';'));
		pendingDecl = null;

		if (decl.StartsWith("@property"))
		{
			string rest = decl.Substring("@property".Length).Trim();
			if (rest.StartsWith("("))
			{
				int close = rest.IndexOf(')');
				rest = close >= 0 ? rest.Substring(close + 1) : string.Empty;
			}
			foreach (data_Variable v in parseVariableDeclaration(rest))
			{
				addVariable(v, !asPrivate, true);
			}
		}
		else
		{
			bool isStatic;
			string selector;
			data_Method m = parseMethodSignature(decl, out selector, out isStatic);
			if (m != null && !_declaredMethods.ContainsKey(selector))
			{
				_declaredMethods.Add(selector, m);
				_declaredStatic.Add(selector, isStatic);
			}
		}
	}

	/// <summary>
	/// A property replaces an instance variable of the same name (or with a leading underscore).
	/// </summary>
	private void addVariable(data_Variable v, bool isPublic, bool isProperty)
	{
		if (isProperty)
		{
			privateVariables.Remove(v.variableName);
			privateVariables.Remove("_" + v.variableName);
		}
		else if (publicVariables.ContainsKey(v.variableName) || publicVariables.ContainsKey(v.variableName.TrimStart('_')))
		{
			return;
		}

		Dictionary<string, data_Variable> target = isPublic ? publicVariables : privateVariables;
		target[v.variableName] = v;
	}

	/// <summary>
	/// "NSString *a, *b" gives two string variables; arrays lose their size, function pointers and
	/// blocks are skipped.
	/// </summary>
	private List<data_Variable> parseVariableDeclaration(string inDecl)
	{
		List<data_Variable> vars = new List<data_Variable>();
		string decl = inDecl.Trim().TrimEnd(';').Trim();
		if (decl.Length == 0 || decl.Contains("(") || decl.Contains("^") || decl.StartsWith("#") || decl.StartsWith("@"))
			return vars;

		decl = Regex.Replace(decl, @"\[[^\]]*\]", string.Empty);
		decl = Regex.Replace(decl, @"\b(IBOutlet|__weak|__strong|__unsafe_unretained|const|static|volatile)\b", string.Empty).Trim();

		string[] parts = decl.Split(',');
		Match first = Regex.Match(parts[0].Trim(), @"^(.*?)([\s\*]+)(\w+)$");
		if (!first.Success)
			return vars;

		string typeText = first.Groups[1].Value + first.Groups[2].Value;
		vars.Add(makeVariable(typeText, first.Groups[3].Value));

		// further names share the base type
		string baseType = first.Groups[1].Value;
		for (int i = 1; i < parts.Length; i++)
		{
			Match more = Regex.Match(parts[i].Trim(), @"^([\s\*]*)(\w+)$");
			if (more.Success)
			{
				vars.Add(makeVariable(baseType + " " + more.Groups[1].Value, more.Groups[2].Value));
			}
		}
		return vars;
	}

	private data_Variable makeVariable(string typeText, string name)
	{
		data_Variable v = new data_Variable();
		v.variableName = name;
		string custom;
		v.dataType = parseDataType(typeText, out custom);
		v.customDataTypeName = custom;
		return v;
	}

	/// <summary>
	/// Maps an Objective-C type to the converter's data types; other types keep their name (CGO_
	/// becomes GE_) as a custom type, and id becomes object.
	/// </summary>
	private ENUM_DataType parseDataType(string typeText, out string customName)
	{
		string t = Regex.Replace(typeText, @"<[^>]*>", string.Empty);
		t = Regex.Replace(t, @"\b(const|__weak|__strong|__unsafe_unretained|oneway|in|out|inout|IBOutlet|IBAction|unsigned|signed)\b", string.Empty);
		t = t.Replace("*", string.Empty).Trim();
		t = Regex.Replace(t, @"\s+", " ");
		customName = t;

		switch (t)
		{
		case "void":
		case "IBAction":
			return ENUM_DataType.dt_void;
		case "BOOL":
		case "bool":
			return ENUM_DataType.dt_bool;
		case "":
		case "int":
		case "long":
		case "long long":
		case "short":
		case "char":
		case "uint":
		case "NSInteger":
		case "NSUInteger":
		case "int32_t":
		case "uint32_t":
			return ENUM_DataType.dt_int;
		case "float":
		case "double":
		case "CGFloat":
		case "NSTimeInterval":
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
		case "instancetype":
			customName = "object";
			return ENUM_DataType.dt_custom;
		}

		customName = t.Replace("CGO_", "GE_");
		return ENUM_DataType.dt_custom;
	}

	private bool isMethodStart(string line)
	{
		return Regex.IsMatch(line, @"^[-+]\s*(\(|\w)");
	}

	/// <summary>
	/// "- (void)setA:(int)a withB:(float)b" gives setAWithB(int a, float b); the selector
	/// "setA:withB:" is the key.
	/// </summary>
	private data_Method parseMethodSignature(string inSignature, out string selector, out bool isStatic)
	{
		string sig = inSignature.Trim().TrimEnd(';').Trim();
		selector = string.Empty;
		isStatic = sig.StartsWith("+");
		sig = sig.Substring(1).Trim();

		data_Method m = new data_Method();
		m.accessibility = "public";

		// no return type means id
		string returnText = "id";
		if (sig.StartsWith("("))
		{
			int close = matchingParen(sig, 0);
			if (close < 0)
				return null;
			returnText = sig.Substring(1, close - 1);
			sig = sig.Substring(close + 1).Trim();
		}
		string custom;
		m.returnType = parseDataType(returnText, out custom);
		if (m.returnType == ENUM_DataType.dt_custom)
			m.customReturnTypeName = custom;

		MatchCollection parts = Regex.Matches(sig, @"(\w*)\s*:\s*(?:\(([^)]*)\))?\s*(\w+)");
		if (parts.Count == 0)
		{
			Match nameOnly = Regex.Match(sig, @"^(\w+)");
			if (!nameOnly.Success)
				return null;
			m.methodName = nameOnly.Groups[1].Value;
			selector = m.methodName;
			return m;
		}

		foreach (Match p in parts)
		{
			string part = p.Groups[1].Value;
			selector += part + ":";
			if (m.methodName.Length == 0)
				m.methodName = part;
			else if (part.Length > 0)
				m.methodName += char.ToUpperInvariant(part[0]) + part.Substring(1);

			data_Variable v = new data_Variable();
			v.variableName = p.Groups[3].Value;
			string pCustom;
			v.dataType = parseDataType(p.Groups[2].Success ? p.Groups[2].Value : "id", out pCustom);
			v.customDataTypeName = pCustom;
			m.methodParameters.Add(v);
		}
		return m;
	}

	private data_Method startMethod(string inSignature, out string selector, out bool isStatic)
	{
		data_Method m = parseMethodSignature(inSignature, out selector, out isStatic);
		if (m == null)
		{
			// unreadable signature: keep the body under a placeholder name
			m = new data_Method();
			m.methodName = "UNPARSED_METHOD_" + _definedSelectors.Count;
			m.returnType = ENUM_DataType.dt_void;
			selector = m.methodName;
		}
		return m;
	}

	/// <summary>
	/// Sorts an implemented method: class methods are static; init, update and dealloc override the
	/// base object's init, Update and destruct when the class has a base; the rest are public.
	/// </summary>
	private void finishMethod(data_Method m, string selector, bool isStatic)
	{
		if (_definedSelectors.Contains(selector))
			return;
		_definedSelectors.Add(selector);

		if (isStatic)
		{
			staticMethods[selector] = m;
			return;
		}

		if (baseClassName != string.Empty)
		{
			if (selector == "init")
			{
				m.methodName = "init";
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

	/// <summary>
	/// Body text after the opening brace on the signature line; true when the method also closes on
	/// that line.
	/// </summary>
	private bool collectSameLineBody(string afterBrace, data_Method m, ref int depth, ref bool inBlockComment)
	{
		int closeAt = findBalancingBrace(afterBrace, ref depth, ref inBlockComment);
		string text = closeAt < 0 ? afterBrace : afterBrace.Substring(0, closeAt);
		if (text.Trim().Length > 0)
			m.bodyLines.Add(text);
		return closeAt >= 0;
	}

	/// <summary>
	/// Index of the brace that brings depth to zero, or -1; braces inside strings, characters and
	/// comments are not counted.
	/// </summary>
	private static int findBalancingBrace(string line, ref int depth, ref bool inBlockComment)
	{
		bool inString = false;
		bool inChar = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			char next = i + 1 < line.Length ? line[i + 1] : '\0';

			if (inBlockComment)
			{
				if (c == '*' && next == '/')
				{
					inBlockComment = false;
					i++;
				}
				continue;
			}
			if (inString || inChar)
			{
				if (c == '\\')
					i++;
				else if (inString && c == '"')
					inString = false;
				else if (inChar && c == '\'')
					inChar = false;
				continue;
			}
			if (c == '/' && next == '/')
				return -1;
			if (c == '/' && next == '*')
			{
				inBlockComment = true;
				i++;
				continue;
			}
			if (c == '"')
				inString = true;
			else if (c == '\'')
				inChar = true;
			else if (c == '{')
				depth++;
			else if (c == '}')
			{
				depth--;
				if (depth == 0)
					return i;
			}
		}
		return -1;
	}

	private static string stripComments(string line, ref bool inBlockComment)
	{
		string result = string.Empty;
		bool inString = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			char next = i + 1 < line.Length ? line[i + 1] : '\0';
			if (inBlockComment)
			{
				if (c == '*' && next == '/')
				{
					inBlockComment = false;
					i++;
				}
				continue;
			}
			if (!inString && c == '/' && next == '/')
				break;
			if (!inString && c == '/' && next == '*')
			{
				inBlockComment = true;
				i++;
				continue;
			}
			if (c == '"')
				inString = !inString;
			result += c;
		}
		return result;
	}

	private static int matchingParen(string s, int open)
	{
		int d = 0;
		for (int i = open; i < s.Length; i++)
		{
			if (s[i] == '(')
				d++;
			else if (s[i] == ')')
			{
				d--;
				if (d == 0)
					return i;
			}
		}
		return -1;
	}

	#endregion
}
