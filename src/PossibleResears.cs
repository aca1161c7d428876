/// <summary>
/// Index into ResearchManager.researches and researched. 4 is "Systemic upgrade".
/// </summary>
public enum PossibleResears {ScientistOrganism = 4}
