// One stage's result as the server sends it: the stage level id and its status (1 = won).
public class StageResultSrvData
{
    public int id;
    public int status;
}
