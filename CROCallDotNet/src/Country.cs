namespace CROCallDotNet
{
   /// <summary>
   /// Lookup record with id, code and name; all three start as empty strings rather than null, so
   /// readers can use them without a null check.
   /// </summary>
   public class Country
    {
        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id=value;  
            }
        }
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code=value;  
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name=value;  
            }
        }
        private string _id = string.Empty;
        private string _code = string.Empty;
        private string _name = string.Empty;



    }
}
