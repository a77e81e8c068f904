// Written from its caller (TransmissionSrv.TrackTaskCompletion): the state of a platform task.
namespace DruidesClient.Models
{
    public class TaskResult
    {
        public string Status { get; set; }
    }
}
