namespace TaskManagerHelper
{
	/// <summary>
	/// The task targets shared between the scenes: published by TaskManager.Start from its
	/// inspector values, read by RunningManager.CheckTasks when a run ends.
	/// </summary>
	public static class TaskValuesHelper
	{
		public static TaskValues _TaskValues;
	}
}
