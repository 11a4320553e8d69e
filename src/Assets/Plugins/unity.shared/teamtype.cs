/// <summary>
/// Menu_YukleOrg uses club and national to choose which organisations to list.
/// </summary>
public enum TeamType : int {
    none,
    club,
    national,
    all
}
