/*
 * Holds one Contract in a settable property, which stays null until a caller assigns it.
 */
namespace ElleVex.Contract
{
    public class ContractResult
    {
        private Contract contract;
        public ContractResult()
        {
        }
        public Contract Contract
        {
            get { return contract; }
            set { contract = value; }
        }
    }
}
