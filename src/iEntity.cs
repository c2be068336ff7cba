/// <summary>
/// Requires a per-step update that takes a float offset and an integer step.
/// </summary>
public interface iEntity
{
    void StepUpdate(float offset, int step);
}
