/*
 * Feedback form data sent through IClient.SendFeedback, with the sender's identity, topic, app
 * version and a Sent flag.
 */
namespace GalleRia.Service
{
    public class vmAbout
    {
        public string Topic { get; set; }
        public string Feedback { get; set; }
        public string AppVersion { get; set; }
        public int UserID { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public bool Sent { get; set; }
    }
}
