/*
 * Finds every Objective-C header under the subfolders of the relative objc/ directory, pairs it
 * with the .m body of the same name in the same folder, and turns each pair into a C# class file.
 * convertCode starts the walk and getFilesAndFolders recurses and matches the pairs.
 * constructCSharpClass reads both files, has a ConvertedClass parse their lines, and then writes
 * the class text section by section through addVariableDeclarationToClass and addMethodToClass.
 * Output goes to a matching path in which the objc folder segment becomes convertedCS. The static
 * logCount is checked before each pair is converted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CodeConverter
{

    /// <summary>
    /// Read by constructCSharpClass, which returns without writing anything while this is above
    /// 100.
    /// </summary>
    static int logCount = 0;



    /// <summary>
    /// Only the subfolders of objc/ are visited, so .h and .m files placed directly in objc/ itself
    /// are not converted.
    /// </summary>
    public static void convertCode()
    {
        Debug.Log("converting code...");

        DirectoryInfo inDI = new DirectoryInfo("objc/");

        // get list of folders
        DirectoryInfo[] DIs = inDI.GetDirectories();

        // iterate through by each folder
        foreach(DirectoryInfo DI in DIs)
        {
            getFilesAndFolders( DI );
        }


    }


    /// <summary>
    /// Recurses into child folders before handling this folder's own files, so the deepest folders
    /// are converted first. A header with no .m file of the same base name in the same folder is
    /// skipped.
    /// </summary>
    private static void getFilesAndFolders(DirectoryInfo directory)
    {

        DirectoryInfo[] DIs = directory.GetDirectories();
        foreach(DirectoryInfo DI in DIs)
        {
            getFilesAndFolders(DI);
        }


        FileInfo[] FIs = directory.GetFiles("*.h");
        FileInfo[] FImainBodies = directory.GetFiles("*.m");

        foreach(FileInfo FI in FIs)
        {

            // The base name is the last '/'-separated segment with ".h" removed, e.g.
            // .../objc/Core/Player.h gives Player; the .m side is stripped the same way so the two
            // names can be compared.
            string[] split = FI.ToString().Split('/');

            string mainFIstringName = split[split.Length - 1];
            mainFIstringName = mainFIstringName.Replace(".h", string.Empty);

            foreach(FileInfo FI2 in FImainBodies)
            {


                string[] split2 = FI2.ToString().Split('/');
                
                string mainFI2_stringName = split2[split2.Length - 1];
                mainFI2_stringName = mainFI2_stringName.Replace(".m", string.Empty);
                
                // if the Header file and Body have the same name
                if(mainFIstringName == mainFI2_stringName)
                {
                    constructCSharpClass(FI, FI2);
                    // Only the first matching body is used for each header.
                    break;
                }

            }
        }

        
    }


        
    private static void constructCSharpClass( FileInfo header, FileInfo body)
    {
        if(logCount > 100)
        {
            return;
        }

        // Both files are read fully into line lists, and each reader is closed, before any parsing
        // starts.
        List<string> allLinesInHeader = new List<string>();
        List<string> allLinesInBody = new List<string>();
        
        // DEAL WITH HEADER FILE (.h)
        string s;

        StreamReader openedFile = header.OpenText();
        
        while ((s = openedFile.ReadLine()) != null)
        {
            allLinesInHeader.Add(s);
        }
        openedFile.Close();
        

        // DEAL WITH BODY FILE (.m)
        

        openedFile = body.OpenText();
        
        while ((s = openedFile.ReadLine()) != null)
        {
            allLinesInBody.Add(s);
        }
        openedFile.Close();
        



        // Now we have all of the body and header lines, extract out the methods and variables
        


        ConvertedClass cClass = new ConvertedClass();

        // The header lines are parsed before the body lines.
        cClass.parseHeader(allLinesInHeader);
        cClass.parseBody(allLinesInBody);
        
        





        // @@ add common using headers and namespaces
        cClass.addLine("using UnityEngine;");
        cClass.addLine("using System.Collections;");
        cClass.addLineBreak();

        // Names are rewritten by substring replacement, so a match anywhere in the name is
        // changed: SpriteObject2D and Mesh2d become MGBaseObject, RigidBody2d becomes
        // GE_SolidObject2D, and CGO_ becomes GE_, e.g. CGO_Switch gives GE_Switch.
        cClass.baseClassName = cClass.baseClassName.Replace("SpriteObject2D","MGBaseObject");
        cClass.baseClassName = cClass.baseClassName.Replace("Mesh2d","MGBaseObject");
        cClass.baseClassName = cClass.baseClassName.Replace("RigidBody2d","GE_SolidObject2D");
        cClass.baseClassName = cClass.baseClassName.Replace("CGO_","GE_");
        cClass.className = cClass.className.Replace("CGO_","GE_");
        
        // With no base class the declaration has no colon; otherwise it reads e.g. public class
        // GE_Switch : MGBaseObject.
        if(cClass.baseClassName == string.Empty)
            cClass.addLine("public class " + cClass.className);
        else
            cClass.addLine("public class " + cClass.className + " : " + cClass.baseClassName);
        
        cClass.addLine("{");
        // tabLevel is raised after the opening brace and lowered again before the closing one, so
        // every member is added one level deeper; the two changes must stay paired.
        cClass.tabLevel++;
        cClass.addLineBreak();


        cClass.addLine("// @@ private variables");
        foreach(KeyValuePair<string, data_Variable> kvp in cClass.privateVariables)
        {
            addVariableDeclarationToClass(cClass, kvp.Value, "private");
        }

        cClass.addLineBreak();


        cClass.addLine("// @@ public variables");
        foreach(KeyValuePair<string, data_Variable> kvp in cClass.publicVariables)
        {
            addVariableDeclarationToClass(cClass, kvp.Value, "public");
        }


        if(cClass.rogueMethods.Count > 0)
        {
            cClass.addLineBreak();
            cClass.addLine("// @@ rogue methods");
            cClass.addLine("/*");
            

            foreach(KeyValuePair<string, data_Method> kvp in cClass.rogueMethods)
            {
                addMethodToClass(cClass, kvp.Value, "public" + kvp.Value.overrideInfo);
            }

            cClass.addLine("*/");
        }

        // Sections are written in a fixed order: private fields, public fields, rogue methods,
        // inheritedMethodsTop, static methods, public methods, inheritedMethodsBottom. An empty
        // method section adds nothing, not even a line break.
        if(cClass.inheritedMethodsTop.Count > 0)
        {
            cClass.addLineBreak();

            foreach(KeyValuePair<string, data_Method> kvp in cClass.inheritedMethodsTop)
            {
                addMethodToClass(cClass, kvp.Value, "public " + kvp.Value.overrideInfo);
            }

        }

        if(cClass.staticMethods.Count > 0)
        {
            cClass.addLineBreak();

            cClass.addLine("// @@ static methods");

            foreach(KeyValuePair<string, data_Method> kvp in cClass.staticMethods)
            {
                addMethodToClass(cClass, kvp.Value, "public static");
            }

        }

        if(cClass.publicMethods.Count > 0)
        {
            cClass.addLineBreak();

            cClass.addLine("// @@ public methods");
            foreach(KeyValuePair<string, data_Method> kvp in cClass.publicMethods)
            {
                addMethodToClass(cClass, kvp.Value, "public" + kvp.Value.overrideInfo);
            }

        }

        if(cClass.inheritedMethodsBottom.Count > 0)
        {

            cClass.addLineBreak();

            foreach(KeyValuePair<string, data_Method> kvp in cClass.inheritedMethodsBottom)
            {
                addMethodToClass(cClass, kvp.Value, "public " + kvp.Value.overrideInfo);
            }

        }




        cClass.tabLevel--;
        cClass.addLine("}");
      

        
        // The whole class text goes out as a single array entry, so WriteAllLines writes it in one
        // piece followed by one newline.
        string[] lines = new string[1];
        lines[0] = cClass.classString;

        // The output folder matches the header's folder, except that any segment named exactly
        // objc becomes convertedCS. Each segment gets a trailing slash after an opening slash, so
        // /proj/objc/Core becomes //proj/convertedCS/Core/, because the empty first segment adds
        // the second slash.
        string [] originalPath = header.DirectoryName.Split('/');
        string finalPath = '/'.ToString();
        for(int i = 0; i < originalPath.Length; i++)
        {
            if(originalPath[i] == "objc")
            {
                originalPath[i] = "convertedCS";
            }

            finalPath += (originalPath[i] + '/');
        }

        Debug.Log("cClass.className: " + cClass.className);
        // For the classes named GameEngine and GELevelManager, the full generated text is also
        // logged.
        if(cClass.className.Trim() == "GameEngine")
        {
            Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ " + cClass.classString);
        }
        
        if(cClass.className.Trim() == "GELevelManager")
        {
            Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ " + cClass.classString);
        }
        
        // CreateDirectory builds any missing folders along the path. The file is named after the
        // trimmed class name, and WriteAllLines replaces any existing file of that name.
        Directory.CreateDirectory(finalPath);
        File.WriteAllLines(finalPath + '/' + cClass.className.Trim() + ".cs", lines);
    }




    /// <summary>
    /// Adds one field declaration by mapping the parsed data type to a C# type; e.g. dt_int with
    /// the name score and private gives "private int score;". Lists and dictionaries get DT_UNKNOWN
    /// as their element type, and dt_custom uses customDataTypeName. Any enum value not listed here
    /// adds no line at all.
    /// </summary>
    public static void addVariableDeclarationToClass(ConvertedClass inClass, data_Variable inVariable, string inAccesibility)
    {

        switch(inVariable.dataType)
        {
            case ENUM_DataType.dt_list:
            {
                inClass.addLine(inAccesibility + " List<DT_UNKNOWN> " + inVariable.variableName + ";");

                break;
            }
            
            case ENUM_DataType.dt_bool:
            {
                inClass.addLine(inAccesibility + " bool " + inVariable.variableName + ";");
                break;
            }
            case ENUM_DataType.dt_float:
            {
                inClass.addLine(inAccesibility + " float " + inVariable.variableName + ";");
                break;
            }
            case ENUM_DataType.dt_dictionary:
            {
                inClass.addLine(inAccesibility + " Dictionary<string,DT_UNKNOWN> " + inVariable.variableName + ";");
                break;
            }
            case ENUM_DataType.dt_int:
            {
                inClass.addLine(inAccesibility + " int " + inVariable.variableName + ";");
                break;
            }

            case ENUM_DataType.dt_string:
            {
                inClass.addLine(inAccesibility + " string " + inVariable.variableName + ";");
                break;
            }
            case ENUM_DataType.dt_baseObj:
            {
                inClass.addLine(inAccesibility + " MGBaseObject " + inVariable.variableName + ";");
                break;
            }
            case ENUM_DataType.dt_custom:
            {
                inClass.addLine(inAccesibility + " " + inVariable.customDataTypeName + " " + inVariable.variableName + ";");
                break;
            }
            
            default:
            {
                break;
            }
        }
        
    }



    /// <summary>
    /// Builds the whole method (signature, braces and body) as one multi-line string, adds it with
    /// a single addLine, and then adds a line break. When getStringFromDataType returns
    /// UNKNOWN_TYPE, the stored custom return type name is used instead.
    /// </summary>
    public static void addMethodToClass( ConvertedClass inClass, data_Method inMethod, string inAccesibility)
    {
        string returnTypeName = inClass.getStringFromDataType( inMethod.returnType );

        if(returnTypeName == "UNKNOWN_TYPE")
        {
            returnTypeName = inMethod.customReturnTypeName;
        }

        string line = inAccesibility + " " + returnTypeName + " " + inMethod.methodName;
        
        // method parameters
        if(inMethod.methodParameters.Count > 0)
        {

            line += "(";

            // i only suppresses the separator before the first parameter, so parameters int a and
            // float b give (int a, float b).
            int i = 0;
            foreach(data_Variable d in inMethod.methodParameters)
            {
                if(i > 0)
                    line += ", ";

                string parameterTypeName = inClass.getStringFromDataType( d.dataType );
                // A custom parameter type uses its stored name, as the return type does.
                line += (parameterTypeName == "UNKNOWN_TYPE") ? d.customDataTypeName : parameterTypeName;
                
                line += " " + d.variableName;
                i++;
            }
            line += ")";
            
        }
        else
        {
            line += "()";
        }
    
    
        line += "\n\t{\n";
        // Each body line is passed through finalGlobalReplacements and then appended with a
        // newline, between a tab-indented opening brace and closing brace.
        foreach(string code in inMethod.bodyLines)
        {
            line += inClass.finalGlobalReplacements(code) + "\n";
        }

        line +="\n\t}";



        inClass.addLine(line);
        inClass.addLineBreak();




    }




}
