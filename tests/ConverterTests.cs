/*
 * These tests check the Objective-C to C# converter at two levels. The first builds a small tree
 * of .h and .m files in a fresh temporary folder, runs CodeConverter.convertCode from that folder
 * as the working directory, and reads the C# it writes under convertedCS, which mirrors the source
 * folders. The second feeds header and body lines straight into one ConvertedClass and inspects
 * the variable and method tables it fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class ConverterTests
{
    [Fact]
    public void ConvertsEachHeaderAndBodyPairIntoTheMirroredTree()
    {
        // A GUID in the folder name gives every run its own tree, so leftovers from an earlier run
        // cannot satisfy the assertions.
        string dir = Path.Combine(Path.GetTempPath(), "converter-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "objc", "game", "sub"));
        Directory.CreateDirectory(Path.Combine(dir, "objc", "ui"));
        // The header mixes ivars before and after @public, a retained array property, instance and
        // class methods, and one declaration (neverWritten) with no body in the .m file.
        File.WriteAllText(Path.Combine(dir, "objc", "game", "CGO_Player.h"),
            "@interface CGO_Player : SpriteObject2D {\n    int lives;\n@public\n    NSString *playerName;\n}\n" +
            "@property (nonatomic, retain) NSMutableArray *items;\n- (void)jumpWithHeight:(float)height times:(int)count;\n" +
            "+ (CGO_Player *)playerNamed:(NSString *)name;\n- (void)follow:(CGO_Player *)other;\n- (void)neverWritten;\n@end\n");
        File.WriteAllText(Path.Combine(dir, "objc", "game", "CGO_Player.m"),
            "@implementation CGO_Player\n- (id)init\n{\n    lives = 3;\n    return self;\n}\n" +
            "- (void)jumpWithHeight:(float)height times:(int)count {\n    if (count > 0) {\n        NSLog(@\"jump\");\n    }\n}\n" +
            "+ (CGO_Player *)playerNamed:(NSString *)name { return nil; }\n- (void)follow:(CGO_Player *)other { }\n@end\n");
        File.WriteAllText(Path.Combine(dir, "objc", "game", "sub", "Helper.h"), "@interface Helper : NSObject\n{\n    BOOL on;\n}\n- (BOOL)isOn;\n@end\n");
        File.WriteAllText(Path.Combine(dir, "objc", "game", "sub", "Helper.m"), "@implementation Helper\n- (BOOL)isOn\n{\n    return on;\n}\n@end\n");
        // Lonely has a header but no .m file; the last assertion expects no output folder for ui
        // at all.
        File.WriteAllText(Path.Combine(dir, "objc", "ui", "Lonely.h"), "@interface Lonely : NSObject\n- (void)x;\n@end\n");

        string before = Directory.GetCurrentDirectory();
        try
        {
            // convertCode works from the working directory, which is process-wide, so it is always
            // restored in finally, even if the conversion throws.
            Directory.SetCurrentDirectory(dir);
            CodeConverter.convertCode();
        }
        finally
        {
            Directory.SetCurrentDirectory(before);
        }

        string player = File.ReadAllText(Path.Combine(dir, "convertedCS", "game", "GE_Player.cs"));
        // The CGO_ prefix becomes GE_ and SpriteObject2D maps to MGBaseObject; ivars before
        // @public come out private, those after come out public.
        Assert.Contains("public class GE_Player : MGBaseObject", player);
        Assert.Contains("private int lives;", player);
        Assert.Contains("public string playerName;", player);
        Assert.Contains("public List<DT_UNKNOWN> items;", player);
        Assert.Contains("public override void init()", player);
        // Selector parts are joined into one camel-cased name: jumpWithHeight:times: becomes
        // jumpWithHeightTimes.
        Assert.Contains("public void jumpWithHeightTimes(float height, int count)", player);
        // The NSLog call becomes Debug.Log, and the closing brace of the if stays on its own line.
        Assert.Contains("Debug.Log(\"jump\");\n    }\n", player);
        Assert.Contains("public static GE_Player playerNamed(string name)", player);
        Assert.Contains("return null;", player);
        Assert.Contains("public void follow(GE_Player other)", player);
        Assert.Matches(@"/\*\s*public void neverWritten\(\)[^*]*\*/", player);

        string helper = File.ReadAllText(Path.Combine(dir, "convertedCS", "game", "sub", "Helper.cs"));
        // The newline straight after the class name shows that an NSObject base produces no base
        // class.
        Assert.Contains("public class Helper\n", helper);
        Assert.Contains("private bool on;", helper);
        Assert.Contains("public bool isOn()", helper);
        Assert.False(Directory.Exists(Path.Combine(dir, "convertedCS", "ui")));
    }

    [Fact]
    public void MethodsAreSortedByKindAndPropertiesReplaceTheirVariables()
    {
        ConvertedClass c = new ConvertedClass();
        // speed is declared both as an ivar and as a property, and update: is the only declared
        // method.
        c.parseHeader(new List<string> { "@interface Bot : Mesh2d {", "    float speed;", "}", "@property float speed;", "- (void)update:(float)dt;", "@end" });
        c.parseBody(new List<string> { "@implementation Bot", "- (void)update:(float)dt", "{", "}", "- (void)dealloc {", "}", "- (void)go", "{ speed = 1; }", "@end" });

        // The property takes over the ivar of the same name, so speed leaves the private table and
        // appears once as a public float.
        Assert.Empty(c.privateVariables);
        Assert.Equal(ENUM_DataType.dt_float, c.publicVariables["speed"].dataType);
        // update: becomes Update and dealloc becomes destruct, both filed in
        // inheritedMethodsBottom; Update also loses its dt parameter.
        Assert.Equal(new[] { "Update", "destruct" }, new[] { c.inheritedMethodsBottom["update:"].methodName, c.inheritedMethodsBottom["dealloc"].methodName });
        Assert.Empty(c.inheritedMethodsBottom["update:"].methodParameters);
        // go is missing from the header yet still lands in publicMethods. Its one-line body keeps
        // only the text between the braces, spaces included.
        Assert.Equal(" speed = 1; ", c.publicMethods["go"].bodyLines[0]);
        Assert.Empty(c.rogueMethods);
    }
}
