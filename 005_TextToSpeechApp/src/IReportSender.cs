/*
 * Declares an async report sender that takes a JWT, base address and user id and returns a bool.
 */
using Dto;
using System.Threading.Tasks;

namespace TextToSpeechApp
{
    public interface IReportSender
    {
        Task<bool> SendReport(ReportDto dto, string jwtToken, string baseAddress, string userId);
    }
}
