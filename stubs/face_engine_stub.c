/*
 * Plain stand-in for the native face engine (the library that ASFFunctions.Dll_PATH names),
 * which these machines lack. It exports the entry points that ASFFunctions declares and
 * computes every result from the caller's pixels by the simple rules below; it detects no real
 * faces. Activation always refuses: no key is made or accepted here.
 * Build: gcc -shared -fPIC -o libarcsoft_face_engine.dll face_engine_stub.c
 */
#include <stdint.h>
#include <stdlib.h>

/* The stand-in's own status codes; 0 is success. */
#define STUB_OK 0
#define STUB_ERR_ACTIVATION_REFUSED 1
#define STUB_ERR_NO_ACTIVE_FILE 2
#define STUB_ERR_NULL_ENGINE 3
#define STUB_ERR_UNSUPPORTED_FORMAT 4
#define STUB_ERR_THRESHOLD_RANGE 5
#define STUB_ERR_FEATURE_SIZE 6
#define STUB_ERR_NO_MEMORY 7

#define FORMAT_BGR24 0x201
#define FORMAT_GRAY 0x701
#define ORIENT_0 1
#define FEATURE_SIZE 16

typedef struct { int32_t left, top, right, bottom; } MRECT;
typedef struct { MRECT *faceRects; int32_t *faceOrients; int32_t faceNum; int32_t *faceID; } ASF_MultiFaceInfo;
typedef struct { MRECT faceRect; int32_t faceOrient; int32_t faceID; } SingleFaceInfo;
typedef struct { int32_t *values; int32_t num; } IntArrayInfo; /* ASF_AgeInfo, ASF_GenderInfo, ASF_LivenessInfo */
typedef struct { float *roll, *yaw, *pitch; int32_t *status; int32_t num; } ASF_Face3DAngle;
typedef struct { float rgb, ir; } ASF_LivenessThreshold;
typedef struct { uint8_t *feature; int32_t featureSize; } ASF_FaceFeature;
typedef struct { const char *Version, *BuildDate, *CopyRight; } ASF_VERSION;
typedef struct { uint32_t format; int32_t width, height; uint8_t *planes[4]; int32_t pitches[4]; } ASVLOFFSCREEN;

typedef struct
{
    uint32_t mode;
    int32_t orientPriority, scale, maxFaces, mask;
    ASF_LivenessThreshold threshold;
    MRECT *rects;
    int32_t *orients, *ids, *ages, *genders, *status, *live, *irLive;
    float *roll, *yaw, *pitch;
    int32_t num, irNum;
    uint8_t feature[FEATURE_SIZE];
} Engine;

/* One view of the caller's image: the plain calls and the Ex calls both end up here. */
typedef struct { int32_t format, width, height, pitch; const uint8_t *data; } Image;

static Image plain_image(int32_t width, int32_t height, int32_t format, const void *data)
{
    Image img = { format, width, height, width * (format == FORMAT_GRAY ? 1 : 3), data };
    return img;
}

static Image ex_image(const ASVLOFFSCREEN *off)
{
    Image img = { (int32_t)off->format, off->width, off->height, off->pitches[0], off->planes[0] };
    return img;
}

/* Every call that takes an engine refuses a zero handle; img NULL checks the handle alone. */
static int check(const Engine *engine, const Image *img, int32_t format)
{
    if (engine == NULL)
        return STUB_ERR_NULL_ENGINE;
    if (img != NULL && img->format != format)
        return STUB_ERR_UNSUPPORTED_FORMAT;
    return STUB_OK;
}

static int grow(void **array, int32_t count, size_t size)
{
    void *p = realloc(*array, (count > 0 ? count : 1) * size);
    if (p == NULL)
        return STUB_ERR_NO_MEMORY;
    *array = p;
    return STUB_OK;
}

static const uint8_t *pixel(const Image *img, int32_t x, int32_t y)
{
    return img->data + (size_t)y * img->pitch + (size_t)x * (img->format == FORMAT_GRAY ? 1 : 3);
}

static double gray(const Image *img, int32_t x, int32_t y)
{
    const uint8_t *p = pixel(img, x, y);
    return img->format == FORMAT_GRAY ? p[0] : (p[0] + p[1] + p[2]) / 3.0;
}

static int differs(const Image *img, int32_t x, int32_t y)
{
    const uint8_t *p = pixel(img, x, y), *bg = img->data;
    return p[0] != bg[0] || p[1] != bg[1] || p[2] != bg[2];
}

static MRECT clip(MRECT r, const Image *img)
{
    if (r.left < 0) r.left = 0;
    if (r.top < 0) r.top = 0;
    if (r.right > img->width) r.right = img->width;
    if (r.bottom > img->height) r.bottom = img->height;
    return r;
}

/* Sums of B, G, R (or of the gray byte in all three) and the gray range over a rectangle. */
typedef struct { double sum[3], minGray, maxGray; long count; } Stats;

static Stats stats(const Image *img, MRECT r)
{
    Stats s = { { 0, 0, 0 }, 255, 0, 0 };
    int32_t x, y, c;
    r = clip(r, img);
    for (y = r.top; y < r.bottom; y++)
        for (x = r.left; x < r.right; x++)
        {
            const uint8_t *p = pixel(img, x, y);
            double g = gray(img, x, y);
            for (c = 0; c < 3; c++)
                s.sum[c] += img->format == FORMAT_GRAY ? p[0] : p[c];
            if (g < s.minGray) s.minGray = g;
            if (g > s.maxGray) s.maxGray = g;
            s.count++;
        }
    return s;
}

static double mean_gray(const Stats *s)
{
    return s->count > 0 ? (s->sum[0] + s->sum[1] + s->sum[2]) / (3.0 * s->count) : 0;
}

static int32_t is_live(const Image *img, MRECT r, float threshold)
{
    Stats s = stats(img, r);
    return s.count > 0 && (s.maxGray - s.minGray) / 255.0 >= threshold;
}

static int detect(Engine *engine, const Image *img, ASF_MultiFaceInfo *faces)
{
    int32_t x, y, n = 0;
    int rc = check(engine, img, FORMAT_BGR24);
    if (rc != STUB_OK)
        return rc;
    if ((rc = grow((void **)&engine->rects, engine->maxFaces, sizeof(MRECT))) != STUB_OK
        || (rc = grow((void **)&engine->orients, engine->maxFaces, sizeof(int32_t))) != STUB_OK
        || (rc = grow((void **)&engine->ids, engine->maxFaces, sizeof(int32_t))) != STUB_OK)
        return rc;
    for (x = 0; x < img->width && n < engine->maxFaces; x++)
    {
        MRECT r = { x, img->height, x, 0 };
        for (; x < img->width; x++)
        {
            int hit = 0;
            for (y = 0; y < img->height; y++)
                if (differs(img, x, y))
                {
                    if (y < r.top) r.top = y;
                    if (y + 1 > r.bottom) r.bottom = y + 1;
                    hit = 1;
                }
            if (!hit)
                break;
            r.right = x + 1;
        }
        if (r.right > r.left)
        {
            engine->rects[n] = r;
            engine->orients[n] = ORIENT_0;
            engine->ids[n] = n;
            n++;
        }
    }
    faces->faceRects = engine->rects;
    faces->faceOrients = engine->orients;
    faces->faceID = engine->ids;
    faces->faceNum = n;
    return STUB_OK;
}

static int process(Engine *engine, const Image *img, const ASF_MultiFaceInfo *faces)
{
    int32_t i, n;
    int rc = check(engine, img, FORMAT_BGR24);
    if (rc != STUB_OK)
        return rc;
    n = faces->faceNum;
    if ((rc = grow((void **)&engine->ages, n, sizeof(int32_t))) != STUB_OK
        || (rc = grow((void **)&engine->genders, n, sizeof(int32_t))) != STUB_OK
        || (rc = grow((void **)&engine->live, n, sizeof(int32_t))) != STUB_OK
        || (rc = grow((void **)&engine->status, n, sizeof(int32_t))) != STUB_OK
        || (rc = grow((void **)&engine->roll, n, sizeof(float))) != STUB_OK
        || (rc = grow((void **)&engine->yaw, n, sizeof(float))) != STUB_OK
        || (rc = grow((void **)&engine->pitch, n, sizeof(float))) != STUB_OK)
        return rc;
    for (i = 0; i < n; i++)
    {
        MRECT r = faces->faceRects[i];
        Stats s = stats(img, r);
        engine->ages[i] = (int32_t)(mean_gray(&s) / 3);
        engine->genders[i] = s.sum[0] > s.sum[2] ? 0 : 1;
        engine->roll[i] = 0;
        engine->yaw[i] = (float)(((r.left + r.right) / 2.0 - img->width / 2.0) * 90 / img->width);
        engine->pitch[i] = (float)(((r.top + r.bottom) / 2.0 - img->height / 2.0) * 90 / img->height);
        engine->status[i] = 0;
        engine->live[i] = is_live(img, r, engine->threshold.rgb);
    }
    engine->num = n;
    return STUB_OK;
}

static int process_ir(Engine *engine, const Image *img, const ASF_MultiFaceInfo *faces)
{
    int32_t i;
    int rc = check(engine, img, FORMAT_GRAY);
    if (rc != STUB_OK || (rc = grow((void **)&engine->irLive, faces->faceNum, sizeof(int32_t))) != STUB_OK)
        return rc;
    for (i = 0; i < faces->faceNum; i++)
        engine->irLive[i] = is_live(img, faces->faceRects[i], engine->threshold.ir);
    engine->irNum = faces->faceNum;
    return STUB_OK;
}

static int extract(Engine *engine, const Image *img, const SingleFaceInfo *face, ASF_FaceFeature *feature)
{
    int32_t i, j;
    MRECT r = face->faceRect;
    int32_t w = r.right - r.left, h = r.bottom - r.top;
    int rc = check(engine, img, FORMAT_BGR24);
    if (rc != STUB_OK)
        return rc;
    for (i = 0; i < 4; i++)
        for (j = 0; j < 4; j++)
        {
            MRECT cell = { r.left + j * w / 4, r.top + i * h / 4, r.left + (j + 1) * w / 4, r.top + (i + 1) * h / 4 };
            Stats s = stats(img, cell);
            engine->feature[i * 4 + j] = (uint8_t)mean_gray(&s);
        }
    feature->feature = engine->feature;
    feature->featureSize = FEATURE_SIZE;
    return STUB_OK;
}

int ASFActivation(const char *appId, const char *sdkKey)
{
    (void)appId;
    (void)sdkKey;
    return STUB_ERR_ACTIVATION_REFUSED;
}

int ASFOnlineActivation(const char *appId, const char *sdkKey)
{
    return ASFActivation(appId, sdkKey);
}

int ASFGetActiveFileInfo(void *activeFileInfo)
{
    (void)activeFileInfo;
    return STUB_ERR_NO_ACTIVE_FILE;
}

int ASFInitEngine(uint32_t detectMode, int32_t orientPriority, int32_t scale, int32_t maxFaces,
                  int32_t combinedMask, Engine **pEngine)
{
    Engine *engine = calloc(1, sizeof(Engine));
    if (engine == NULL)
        return STUB_ERR_NO_MEMORY;
    engine->mode = detectMode;
    engine->orientPriority = orientPriority;
    engine->scale = scale;
    engine->maxFaces = maxFaces;
    engine->mask = combinedMask;
    engine->threshold.rgb = 0.5f;
    engine->threshold.ir = 0.5f;
    *pEngine = engine;
    return STUB_OK;
}

int ASFUninitEngine(Engine *engine)
{
    int rc = check(engine, NULL, 0);
    if (rc != STUB_OK)
        return rc;
    free(engine->rects);
    free(engine->orients);
    free(engine->ids);
    free(engine->ages);
    free(engine->genders);
    free(engine->status);
    free(engine->live);
    free(engine->irLive);
    free(engine->roll);
    free(engine->yaw);
    free(engine->pitch);
    free(engine);
    return STUB_OK;
}

int ASFSetLivenessParam(Engine *engine, const ASF_LivenessThreshold *threshold)
{
    int rc = check(engine, NULL, 0);
    if (rc != STUB_OK)
        return rc;
    if (!(threshold->rgb >= 0 && threshold->rgb <= 1 && threshold->ir >= 0 && threshold->ir <= 1))
        return STUB_ERR_THRESHOLD_RANGE;
    engine->threshold = *threshold;
    return STUB_OK;
}

int ASFDetectFaces(Engine *engine, int32_t width, int32_t height, int32_t format, const void *imgData,
                   ASF_MultiFaceInfo *detectedFaces, int32_t detectModel)
{
    Image img = plain_image(width, height, format, imgData);
    (void)detectModel;
    return detect(engine, &img, detectedFaces);
}

int ASFDetectFacesEx(Engine *engine, const ASVLOFFSCREEN *imgData, ASF_MultiFaceInfo *detectedFaces,
                     int32_t detectModel)
{
    Image img = ex_image(imgData);
    (void)detectModel;
    return detect(engine, &img, detectedFaces);
}

int ASFProcess(Engine *engine, int32_t width, int32_t height, int32_t format, const void *imgData,
               const ASF_MultiFaceInfo *detectedFaces, int32_t combinedMask)
{
    Image img = plain_image(width, height, format, imgData);
    (void)combinedMask;
    return process(engine, &img, detectedFaces);
}

int ASFProcessEx(Engine *engine, const ASVLOFFSCREEN *imgData, const ASF_MultiFaceInfo *detectedFaces,
                 int32_t combinedMask)
{
    Image img = ex_image(imgData);
    (void)combinedMask;
    return process(engine, &img, detectedFaces);
}

int ASFProcess_IR(Engine *engine, int32_t width, int32_t height, int32_t format, const void *imgData,
                  const ASF_MultiFaceInfo *faceInfo, int32_t combinedMask)
{
    Image img = plain_image(width, height, format, imgData);
    (void)combinedMask;
    return process_ir(engine, &img, faceInfo);
}

int ASFProcessEx_IR(Engine *engine, const ASVLOFFSCREEN *imgData, const ASF_MultiFaceInfo *detectedFaces,
                    int32_t combinedMask)
{
    Image img = ex_image(imgData);
    (void)combinedMask;
    return process_ir(engine, &img, detectedFaces);
}

int ASFFaceFeatureExtract(Engine *engine, int32_t width, int32_t height, int32_t format, const void *imgData,
                          const SingleFaceInfo *faceInfo, ASF_FaceFeature *faceFeature)
{
    Image img = plain_image(width, height, format, imgData);
    return extract(engine, &img, faceInfo, faceFeature);
}

int ASFFaceFeatureExtractEx(Engine *engine, const ASVLOFFSCREEN *imgData, const SingleFaceInfo *faceInfo,
                            ASF_FaceFeature *feature)
{
    Image img = ex_image(imgData);
    return extract(engine, &img, faceInfo, feature);
}

int ASFFaceFeatureCompare(Engine *engine, const ASF_FaceFeature *feature1, const ASF_FaceFeature *feature2,
                          float *similarity, int32_t compareModel)
{
    int32_t i;
    double diff = 0;
    int rc = check(engine, NULL, 0);
    (void)compareModel;
    if (rc != STUB_OK)
        return rc;
    if (feature1->featureSize != feature2->featureSize)
        return STUB_ERR_FEATURE_SIZE;
    for (i = 0; i < feature1->featureSize; i++)
        diff += abs(feature1->feature[i] - feature2->feature[i]);
    *similarity = (float)(1 - (feature1->featureSize > 0 ? diff / feature1->featureSize : 0) / 255);
    return STUB_OK;
}

static int hand_back(int32_t *values, int32_t num, IntArrayInfo *info)
{
    info->values = values;
    info->num = num;
    return STUB_OK;
}

int ASFGetAge(Engine *engine, IntArrayInfo *ageInfo)
{
    int rc = check(engine, NULL, 0);
    return rc != STUB_OK ? rc : hand_back(engine->ages, engine->num, ageInfo);
}

int ASFGetGender(Engine *engine, IntArrayInfo *genderInfo)
{
    int rc = check(engine, NULL, 0);
    return rc != STUB_OK ? rc : hand_back(engine->genders, engine->num, genderInfo);
}

int ASFGetLivenessScore(Engine *engine, IntArrayInfo *livenessInfo)
{
    int rc = check(engine, NULL, 0);
    return rc != STUB_OK ? rc : hand_back(engine->live, engine->num, livenessInfo);
}

int ASFGetLivenessScore_IR(Engine *engine, IntArrayInfo *irLivenessInfo)
{
    int rc = check(engine, NULL, 0);
    return rc != STUB_OK ? rc : hand_back(engine->irLive, engine->irNum, irLivenessInfo);
}

int ASFGetFace3DAngle(Engine *engine, ASF_Face3DAngle *angle)
{
    int rc = check(engine, NULL, 0);
    if (rc != STUB_OK)
        return rc;
    angle->roll = engine->roll;
    angle->yaw = engine->yaw;
    angle->pitch = engine->pitch;
    angle->status = engine->status;
    angle->num = engine->num;
    return STUB_OK;
}

ASF_VERSION ASFGetVersion(void)
{
    ASF_VERSION version = { "0.1.0-stub", __DATE__, "Plain stand-in for the native face engine, not the real engine" };
    return version;
}
