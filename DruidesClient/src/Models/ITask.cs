/*
 * Declares a task whose Status is a string that can be read and set.
 */
namespace DruidesClient.Models {
    public interface ITask {
        string Status { get; set; }
    }
}
