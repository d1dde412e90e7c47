/*
 * Exam states, from ACTIVE through AVAILABLE_ANSWER; ACTIVE is the default.
 */
namespace pridelia.Models.OnlineExam
{
    public enum OnlineExamStatus
    {
        ACTIVE,
        PASSED,
        BEEN_ANSWERED,
        AVAILABLE_ANSWER
    }
}
