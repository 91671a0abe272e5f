/// <summary>
/// Bonus of an aquarium fish: attack, fire rate or battle income.
/// </summary>
public enum FishType
{
    AddAtk,
    AddSpeed,
    battelIncome
}
