public static class Organisation
{
    // the number DataTeam.DefineOrg takes outside any organisation (quick match)
    public const int squad = 0;
}
