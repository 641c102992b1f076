/*
 * Contract for finding process variables by a query string, with paging and an active or archived
 * filter, and for reading one variable's attributes or selected attribute values for a given
 * locale id.
 */
namespace DashboardServerDataProvider
{
    public enum VisibleVariables
    {
        All = 0,
        Active = 1,
        Archived = 2
    }

    public class VbSearchControllerVariableListInfo
    {
        public VariableDefinition[] list;
        public int limit;
        public int offset;
        public int total;
    }


    public interface IVarDef
    {
        /// <summary>
        /// The offset, limit and out total mirror the list, limit, offset and total fields of
        /// VbSearchControllerVariableListInfo.
        /// </summary>
        VariableDefinition[] SearchForVariables(
            int aLcid, 
            string aQueryString, 
            VisibleVariables aVisibleVariables, 
            int aOffset, 
            int aLimit, 
            out int aTotal
            );

        VariableAttributes ReadAttributes(int aLcid, string aId);

        string[] ReadAttributeNames();

        string[] ReadAttributeList(
            int aLcid,
            string aVariableName,
            string[] aAttributeNames
            );
    }
}
