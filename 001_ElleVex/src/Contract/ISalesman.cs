/*
 * Contract for a salesman, identified by a string code and a name.
 */
namespace ElleVex.Contract
{
    interface ISalesman
    {         
        string Code { get; set; }

        string Name { get; set; }
    }
}
