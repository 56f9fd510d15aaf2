/*
 * Plain data holders, with no behaviour, that describe a variable (a name, an enum type and a
 * custom type name) and a method (its access level, name, return type, parameters, body text and
 * override info).
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class data_Variable {
	
	public string variableName;
	public ENUM_DataType dataType;
	public string customDataTypeName;

}



public class data_Method {
	
	public string accessibility;
	
	public string methodName = string.Empty;
	
	public ENUM_DataType returnType;
	public System.Collections.Generic.List<data_Variable> methodParameters = new System.Collections.Generic.List<data_Variable>();
	
	public string customReturnTypeName = "UNKNOWN_TYPE";//void foo(YourClass yourClass) { bar(); }
	
	/// <summary>
	/// Both lists start empty rather than null, so parameters and body lines can be added without a
	/// null check.
	/// </summary>
	public List<string> bodyLines = new System.Collections.Generic.List<string>();
	
	public string overrideInfo =  string.Empty;
	
}
