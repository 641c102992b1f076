/*
 * Contract for reading paged operator notes of a segment, listing segments and writing a note,
 * each returning a bool with failure text in an out string.
 */
namespace DashboardServerDataProvider
{
    public interface IOperatorNotes
    {
        /// <summary>
        /// Returns the server's active state through aIsServerActive along with the notes.
        /// </summary>
        bool ReadOperatorNotes(
            int aLcid,
            int aOffset,
            int aLimit,
            string aSegmentName,
            out OperatorNote[] aOperatorNotes,
            out bool aIsServerActive,
            out string aErrorString);

        bool ReadOperatorNoteSegments(
            int aLcid,
            out OperatorNoteSegment[] aOperatorNoteSegments,
            out string aErrorString);

        bool WriteOperatorNote(
            int aLcid,
            string aUserName,
            string aDeviceName,
            string aAuthor,
            string aSegmentName,
            string aText,
            bool aActive,
            out string aErrorString
            );
    }
}
