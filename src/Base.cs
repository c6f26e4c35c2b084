using System.Data;

namespace SkypeBing
{
    // The program's data set: its tables are not declared here, ReadXml infers them from the file.
    public class Base : DataSet
    {
        public Base()
        {
            this.DataSetName = "Base";
        }
    }
}
