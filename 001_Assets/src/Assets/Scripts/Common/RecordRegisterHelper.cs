/// <summary>
/// Static hook taking a user id; its empty body does nothing.
/// </summary>
public class RecordRegisterHelper {

    public static void recordRegisterMethod(uint uid){

    }
}
