namespace newDiary.Model
{
    /// <summary>
    /// Internal class that declares no members.
    /// </summary>
    class Setting
    {
    }
}
