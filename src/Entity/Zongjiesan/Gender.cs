/// <summary>
/// Player gender values: UNKNOW is explicitly 0, and MALE and FEMALE follow as 1 and 2.
/// </summary>
public enum Gender
{
    UNKNOW = 0,                                                                       
    MALE,                                                                               
    FEMALE                                                                            
}
