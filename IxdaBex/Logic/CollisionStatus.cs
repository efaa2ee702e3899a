namespace IxdaBex.Logic
{
    /// <summary>
    /// The results of CollisionLogic.BuildingCollision, with the same values: Impossible cannot be
    /// built on, Possible is free, DummyCollide is blocked only by units that may still move off.
    /// </summary>
    public enum CollisionStatus
    {
        Impossible = CollisionLogic.BAD,
        Possible = CollisionLogic.GOOD,
        DummyCollide = CollisionLogic.COL,
    }
}
