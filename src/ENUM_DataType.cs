/// <summary>
/// Data types the code converter recognises in Objective-C declarations; anything else is dt_custom.
/// </summary>
public enum ENUM_DataType
{
	dt_void,
	dt_bool,
	dt_int,
	dt_float,
	dt_string,
	dt_list,
	dt_dictionary,
	dt_baseObj,
	dt_custom
}
