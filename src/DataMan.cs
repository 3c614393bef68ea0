/// <summary>
/// Record for one man: index, code and an Info block of profile fields, all held as strings, age
/// and height included.
/// </summary>
public class DataMan
{
    public struct Info
    {
        public string name; 			// 이름
        public string age; 				// 나이
        public string sex; 				// 성별
        public string height; 			// 키
        public string location; 		// 지역
        public string job; 				// 직업
        public string test; 			// 테스트결과
    }

    public int index;
    public string code;

    public Info info;
}
