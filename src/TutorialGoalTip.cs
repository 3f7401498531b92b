// A page of the gameplay tutorial: BasePanel opens it and its backBtn closes it (deactivating it).
[System.Serializable]
public class TutorialGoalTip : BasePanel
{
}
