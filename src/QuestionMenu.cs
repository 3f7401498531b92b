// The question popup held by DailyRewardPanel.
[System.Serializable]
public class QuestionMenu : BasePanel
{
}
