/*
 * Empty DataSet subclass that adds no tables or members of its own.
 */
namespace Web.Report_Template
{
    public class DataSet1 : System.Data.DataSet
    {
    }
}
