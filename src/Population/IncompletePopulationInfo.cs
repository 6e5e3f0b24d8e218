namespace Population
{
    /// <summary>
    ///     The people still to move into the island's houses that are not finished yet: the population hint counts them
    ///     with the people who live there.
    /// </summary>
    public static class IncompletePopulationInfo
    {
        public static int Value;
    }
}
