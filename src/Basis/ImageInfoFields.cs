/*
 * Field-name strings for image records, each value equal to its identifier. All names are prefixed
 * with Image, so none collides with a patient, study or series field name.
 */
namespace ALMEVIO.Basis
{
    /// <summary>
    /// Only the string on the right of each constant is a value any code sees; the quoted words in
    /// the trailing comments are not these values.
    /// </summary>
    public static class ImageInfoFields
    {
        public const string ImageSOPInstanceUID = "ImageSOPInstanceUID";
        /// <summary>
        /// The one field here that names a series instance UID; it matches
        /// SeriesInfoFields.SeriesInstanceUID apart from the Image prefix.
        /// </summary>
        public const string ImageSeriesInstanceUID = "ImageSeriesInstanceUID";
        public const string ImageAcquisitionNumber = "ImageAcquisitionNumber"; 		//	"phyNum",        
        public const string ImageInstanceNumber = "ImageInstanceNumber";            //"acqNum",        
        public const string ImageType = "ImageType";                                //"imgType"        
        public const string ImageDateTime = "ImageDateTime";                        //"imgTime",       
        public const string ImageKV = "ImageKV";                                    //"exposureMAS",   
        public const string ImageMAS = "ImageMAS";                                  //"exposureDose",  
        public const string ImageStatus = "ImageStatus";                            //"hospOut",       
        public const string ImageField = "ImageField";                              //"fieldRotation", 
        public const string ImageAcquisitionType = "ImageAcquisitionType";          //"acquisition",   
        public const string ImageIsInverse = "ImageIsInverse";                      //"inverse"      
        public const string ImageIsTraceImage = "ImageIsTraceImage";                //是否追踪图像0--正常图像 1--追踪图像（此时为经过处理图像）
        public const string ImageIsSingleImage = "ImageIsSingleImage";              //是否单幅图像
        public const string ImageReserve1 = "ImageReserve1";                        //"masking",       
        public const string ImageReserve2 = "ImageReserve2";                        //"classified",    
        public const string ImageReserve3 = "ImageReserve3";                        //"perfusion",     
        public const string ImageInterAPRSmallCode = "ImageInterAPRSmallCode";      //"mppIndex",    此数据在相同病人的相同检查部位中存在
        public const string ImageInterAPRCode = "ImageInterAPRCode";                //"apr",         
        public const string ImageReserveInt1 = "ImageReserveInt1";                  //"acqCatgIndex",
        public const string ImageReserveInt2 = "ImageReserveInt2";                  //"paperCode",   
        public const string ImageReserveInt3 = "ImageReserveInt3";                  //"paraBitField",
        public const string ImagePathName = "ImagePathName";                        //"imagePath",   
        /// <summary>
        /// A deletion flag kept as a field, like StudyDeleted in the study backup fields and
        /// PatientIsDeleted in the patient backup fields.
        /// </summary>
        public const string ImageDeleted = "ImageDeleted";                          //删除标志
    }
}
