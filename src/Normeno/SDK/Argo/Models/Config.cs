using ZALVOTEC.Models;

namespace Normeno.SDK.Argo.Models
{

    /// <summary>
    /// Config model - You should write the structure of your data inside here, this represents what the api response should be.
    /// </summary>
    [System.Serializable]
    public class Config : BaseModel {

        /// <summary>
        /// This has no fields yet, so deserializing into it keeps none of the payload.
        /// </summary>
        public Config()
        {

        }
    }
}
