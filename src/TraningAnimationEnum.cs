/// <summary>
///     The training animations: each name is an Animator state of the training window and a locale key of its title.
/// </summary>
public enum TraningAnimationEnum
{
    DragToHarvest,
    DragToProduce
}
