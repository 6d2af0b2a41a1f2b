/*
 * Passes the given name to LevelDataBase and adds nothing else.
 */
using LorvaTor;

public class LevelData : LevelDataBase
{
    public LevelData(string i_Name) :  base(i_Name)
    {

    }
}
