/*
 * Carries an estimated age, an integer gender code and a race label.
 */
namespace ArcFaceAPI.Model
{
    public class ArcStudentModel
    {
        public int Age { get; set; }
        public int Gender { get; set; }
        public string RaceType { get; set; }
    }
}
